// Part of the stand-in for the game's servers: the voucher endpoint (voucher.php) that VoucherConn.cs
// posts to, with its codes read from the voucher file (vouchers.json by default).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OnyxStandIn
{
    public sealed partial class OnyxServer
    {
        private sealed class VoucherInfo
        {
            [JsonProperty("reward_type")] public int RewardType;
            [JsonProperty("reward_data")] public string RewardData;
            // Most devices that may redeem the code; 0 is no limit.
            [JsonProperty("redeem_limit")] public int RedeemLimit;
            [JsonProperty("expiry")] public DateTime Expiry;
        }

        private Dictionary<string, VoucherInfo> _vouchers;
        // code -> devices that redeemed it
        [JsonProperty] private readonly Dictionary<string, HashSet<string>> _redeemed = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        private void LoadVouchers()
        {
            _vouchers = new Dictionary<string, VoucherInfo>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(Settings.VoucherFile)) {
                Console.WriteLine("No voucher file at " + Settings.VoucherFile + "; every code is invalid.");
                return;
            }
            foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, VoucherInfo>>(File.ReadAllText(Settings.VoucherFile))) {
                _vouchers[kv.Key] = kv.Value;
            }
        }

        // Form fields data (RJ256 of {"voucher","device_id","client_ver"}) and validation (its MD5);
        // the answer is {"data":RJ256(inner),"random_number":MD5}, error codes as VoucherConn.VoucherError.
        private Reply Voucher(Dictionary<string, string> form)
        {
            VoucherInfo voucher;
            int error = Redeem(form, out voucher);
            int rewardType = error == 0 ? voucher.RewardType : 0;
            string rewardData = error == 0 ? voucher.RewardData : string.Empty;

            string inner = JsonConvert.SerializeObject(new { error_code = error, reward_type = rewardType, reward_data = rewardData });
            string random = Crypto.Md5Hex(Settings.ReplyPrefix + rewardData + error + Settings.ReplySuffix + Settings.HashSalt);
            return JsonReply(new { data = Crypto.EncryptRJ256(Settings.VoucherKey, inner), random_number = random }, "voucher error_code " + error);
        }

        private int Redeem(Dictionary<string, string> form, out VoucherInfo voucher)
        {
            voucher = null;
            string data = Field(form, "data"), validation = Field(form, "validation");
            if (data.Length == 0 || validation.Length == 0) return 1;       // IssuficientData

            string plain;
            JObject request;
            try {
                plain = Crypto.DecryptRJ256(Settings.VoucherKey, data);
                request = JObject.Parse(plain);
            }
            catch (Exception) {
                return 2;                                                    // UnappropriateData
            }
            string code = Str(request, "voucher"), device = Str(request, "device_id");
            int clientVersion;
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(device) || !int.TryParse(Str(request, "client_ver"), out clientVersion)) return 2;

            string expected = Crypto.Md5Hex(Settings.ValidationPrefix + code + plain + device + Settings.ValidationSuffix + Settings.HashSalt);
            if (!string.Equals(expected, validation, StringComparison.OrdinalIgnoreCase)) return 3;   // InvalidChecksum
            if (clientVersion < Settings.MinBundle) return 11;              // InvalidVersion
            if (!_vouchers.TryGetValue(code, out voucher)) return 5;         // InvalidVoucher

            HashSet<string> devices;
            if (!_redeemed.TryGetValue(code, out devices)) {
                _redeemed[code] = devices = new HashSet<string>();
            }
            if (devices.Contains(device)) return 6;                          // VoucherAlreadyRedeemed
            if (voucher.Expiry.ToUniversalTime() <= DateTime.UtcNow) return 7;   // VoucherExpired
            if (voucher.RedeemLimit > 0 && devices.Count >= voucher.RedeemLimit) return 8;   // VoucherClaimFailed
            devices.Add(device);
            return 0;
        }
    }
}
