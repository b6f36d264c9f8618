using System;
using UnityEngine.UI;

namespace Renvetra.Localize
{
    /// <summary>
    /// A Text that shows a localised text, given by key name (a LocalizeKey member) with the values
    /// its Set… method adds, and writes it again when the language changes.
    /// </summary>
    public class LocalizeLabel : Text
    {
        Func<string> _compose;

        void OnEnable()
        {
            Localize.OnLanguageChanged += Refresh;
            Refresh();
        }

        void OnDisable()
        {
            Localize.OnLanguageChanged -= Refresh;
        }

        public void SetKey(string key)
        {
            Show(() => Get(key));
        }

        /// <summary>
        /// The hint text as it stands.
        /// </summary>
        public void SetFormatHint(string key)
        {
            Show(() => Get(key));
        }

        /// <summary>
        /// key's text followed by suffix, e.g. "Carrot" + " x3".
        /// </summary>
        public void SetSuffix(string suffix, string key)
        {
            Show(() => Get(key) + suffix);
        }

        // In the methods below, key's text is a format whose {0} takes the value.

        public void SetAdditionalKey(string key, string additionalKey)
        {
            Show(() => string.Format(Get(key), Get(additionalKey)));
        }

        public void SetDay(int day, string key)
        {
            Show(() => string.Format(Get(key), day));
        }

        public void SetRequirement(string key, int level)
        {
            Show(() => string.Format(Get(key), level));
        }

        public void SetVoucherError(string key, int errorCode)
        {
            Show(() => string.Format(Get(key), errorCode));
        }

        void Show(Func<string> compose)
        {
            _compose = compose;
            Refresh();
        }

        void Refresh()
        {
            if (_compose != null)
                text = _compose();
        }

        static string Get(string key)
        {
            return Localize.Get((LocalizeKey)Enum.Parse(typeof(LocalizeKey), key));
        }
    }
}
