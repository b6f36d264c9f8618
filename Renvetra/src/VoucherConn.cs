/*
 * Redeems a voucher code with a remote server. _ClaimVoucher builds a JSON payload holding the
 * code, the device ID and the Android bundle, signs it with a salted MD5 digest, encrypts it with
 * SecurityLib and posts both values as a form. The reply's data field is decrypted and its
 * error_code checked. A second digest over the reward fields must then match the reply's
 * random_number before OnRedeemComplete reports a reward. Every failure path reports Coin, "0" and
 * a VoucherError. Voucher must be set before ClaimVoucher is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using LansaRen.Core.Util;
using UnityEngine;
using UnityEngine.Events;

public class VoucherConn : MonoBehaviour
{
    public enum RewardType
    {
        Coin,
        Gem,
        Elixir,
        Costume,
        Ingredient
    }

    /// <summary>
    /// Nonzero error_code values from the server are cast straight to this enum, so the numbers
    /// must stay in step with the server. Values 12 to 15 and 17 are also raised locally.
    /// </summary>
    public enum VoucherError
    {
        NoData = 0,
        IssuficientData = 1,
        UnappropriateData = 2,
        InvalidChecksum = 3,
        IpBanned = 4,

        InvalidVoucher = 5,
        VoucherAlreadyRedeemed = 6,
        VoucherExpired = 7,
        VoucherClaimFailed = 8,
        DatabaseError = 9,
        DatabaseInvalid = 10,

        InvalidVersion = 11,
        InvalidReplyChecksum = 12,

        InvalidReplyDataContent = 13,
        InvalidReplyData = 14,
        InvalidReply = 15,

        ToManyRequest = 16,

        Other = 17
    }

    public UnityAction<bool, RewardType, string, VoucherError> OnRedeemComplete = delegate(bool success, RewardType type, string reward, VoucherError voucherError) {
        Debug.Log("OnRedeemComplete " + (!success ? "failed (" + voucherError.ToString() + ")" : "success got " + type + " value: " + reward));
    };

    public string VoucherServerUrl = "https://vouchers.example/voucher.php";

    public string Voucher;

    private ObscuredInt _requestCount;
    private ObscuredInt _lastHourRequest;
    private int _maxRequestPerHour = 10;

    [TextArea]
    public string response_dummy;

    private void Awake()
    {
        _requestCount = ObscuredPrefs.GetInt("mr_vou_c", 0);
        // Falls back to 0 requests and -1 for the last hour when nothing is stored.
        _lastHourRequest = ObscuredPrefs.GetInt("mr_vou_r", -1);
    }

    [ContextMenu("Claim Voucher")]
    public void ClaimVoucher()
    {
        StartCoroutine(_ClaimVoucher());
    }

    public IEnumerator _ClaimVoucher()
    {
        string deviceId = SystemInfo.deviceUniqueIdentifier;

        string secretKey = "VALIDATION_PREFIX_PLACEHOLDER";
        string secretKey2 = "VALIDATION_SUFFIX_PLACEHOLDER";
        // client_ver carries the Android bundle number on every platform.
        string data = "{\"voucher\":\"" + Voucher + "\",\"device_id\":\"" + deviceId + "\",\"client_ver\":\"" + VersionManager.CURRENT_ANDROID_BUNDLE + "\"}";

        string validation = string.Empty;
        // The digest covers a fixed prefix, the code, the full JSON, the device ID and a fixed
        // suffix, in that order, and GetMd5Hash appends a salt. It is taken over the plaintext
        // before encryption, so the server must rebuild the same string.
        using (MD5 md5Hash = MD5.Create())
        {
            validation = secretKey;
            validation += Voucher;
            validation += data;
            validation += deviceId;
            validation += secretKey2;

            validation = GetMd5Hash(md5Hash, validation);
        }

        Debug.Log("validation: " + validation);

        WWWForm form = new WWWForm();
        // From here on, data holds Base64 ciphertext plus IV, not JSON.
        data = SecurityLib.EncryptRJ256("PLACEHOLDER_32_BYTE_SECRET_KEY__", data);
        form.AddField("data", data);
        form.AddField("validation", validation);

        WWW requester = new WWW(VoucherServerUrl, form);
        yield return requester;

        // Only an empty error counts as a response. A successful request whose body lacks the
        // expected fields ends in InvalidReply.
        if (string.IsNullOrEmpty(requester.error))
        {
            Debug.Log("response: " + requester.text);

            JSONObject json = new JSONObject(requester.text);
            // The reply needs both fields. Its data is decrypted with the same key used for the
            // request.
            if(json != null && json.HasField("data") && json.HasField("random_number"))
            {
                string voucherData = json["data"].str.ToString();
                voucherData = SecurityLib.DecryptRJ256("PLACEHOLDER_32_BYTE_SECRET_KEY__", voucherData);
                
                Debug.Log("data: " + voucherData);
                JSONObject dataJson = new JSONObject(voucherData);
                if(dataJson != null)
                {
                    if(dataJson.HasField("error_code"))
                    {
                        int errorCode = int.Parse(dataJson["error_code"].ToString());
                        if(errorCode == 0)
                        {
                            string rewardData = dataJson["reward_data"].str;
                            // reward_type is a number: 0 Coin, 1 Gem, 2 Elixir, 3 Costume, 4
                            // Ingredient.
                            RewardType rewardType = (RewardType)dataJson["reward_type"].n;

                            string randomNumber = string.Empty;
                            using (MD5 md5Hash = MD5.Create())
                            {
                                Debug.Log("rewardType: " + rewardType);
                                Debug.Log("rewardData: " + rewardData);

                                // The reply digest is built from a fixed prefix, reward_data, the
                                // error_code text and a fixed suffix, plus the salt. The reward is
                                // reported only when it equals random_number.
                                randomNumber = "REPLY_PREFIX_PLACEHOLDER";
                                randomNumber += rewardData;
                                randomNumber += dataJson["error_code"].ToString();
                                randomNumber += "REPLY_SUFFIX_PLACEHOLDER";

                                randomNumber = GetMd5Hash(md5Hash, randomNumber);
                            }

                            if(randomNumber == json["random_number"].str)
                            {
                                // Quotes are trimmed only after the check, so the digest uses the
                                // text as received.
                                rewardData = rewardData.Trim('"');
                                // A success still passes VoucherError.Other, so handlers must look
                                // at success first.
                                OnRedeemComplete(true, rewardType, rewardData, VoucherError.Other);
                            }
                            else
                            {
                                OnRedeemComplete(false, RewardType.Coin, "0", VoucherError.InvalidReplyChecksum);
                            }
                        }
                        else
                        {
                            // Any nonzero code is cast, including numbers that have no named
                            // member.
                            OnRedeemComplete(false, RewardType.Coin, "0", (VoucherError)errorCode);
                        }
                    }
                    else
                    {
                        OnRedeemComplete(false, RewardType.Coin, "0", VoucherError.InvalidReplyDataContent);
                    }
                }
                else
                {
                    OnRedeemComplete(false, RewardType.Coin, "0", VoucherError.InvalidReplyData);
                }
            }
            else
            {
                OnRedeemComplete(false, RewardType.Coin, "0", VoucherError.InvalidReply);
            }
        }
        else
        {
            Debug.Log("response error: " + requester.error);
            Debug.Log("response: " + requester.text);
            OnRedeemComplete(false, RewardType.Coin, "0", VoucherError.Other);
        }
    }

    /// <summary>
    /// Appends the salt to every input and returns 32 lowercase hex characters, two per hash byte;
    /// byte 0x0A becomes "0a".
    /// </summary>
    string GetMd5Hash(MD5 md5Hash, string input)
    {

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input + "HASH_SALT_PLACEHOLDER"));

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
}
