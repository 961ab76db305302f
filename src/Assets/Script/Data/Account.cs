/*
 * Classifies a player's numeric pid as no account (zero), guest (ten or more characters in decimal
 * form) or pad account (anything else). It also builds a scrambled, comma-grouped string of the
 * pid for display. The type property chains the three is* checks. displayForUser uses type to
 * choose between an empty string and swizzlePid, which permutes the last nine digits and hands the
 * result to separateByComma.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace app.data
{
    [System.Serializable]
    public class Account
    {
        /// <summary>
        /// Global ID for each user or guest.
        /// </summary>
        public Int32 pid;

        public enum Type
        {
            NoAccount,
            Guest,
            Pad,
        }

        /// <summary>
        /// Checked in this order, the three tests cover every pid, so the exception below is not
        /// reached for any value.
        /// </summary>
        public Account.Type type
        {
            get
            {
                if (isNoAcount())
                {
                    return Type.NoAccount;
                }
                else if (isGuestAccount())
                {
                    return Type.Guest;
                }
                else if (isPadAcount())
                {
                    return Type.Pad;
                }
                throw new System.Exception();
            }
        }

        /// <summary>
        /// UI表示用
        /// 0が不正であることを識別できるように区切りと0は表示しない
        /// </summary>
        public String displayForUser
        {
            get
            {
                switch (type)
                {
                    case Type.NoAccount: return String.Empty;
                    case Type.Guest: return swizzlePid();
                    case Type.Pad: return swizzlePid();
                }
                return String.Empty;
            }
        }

        public bool isNoAcount()
        {
            if (pid == 0)
            {
                return true;
            }
            return false;
        }

        public bool isGuestAccount()
        {
            if (isNoAcount())
            {
                return false;
            }
            // Counts characters of the decimal string, so 1000000000 is a guest and 999999999 is a
            // pad account.
            return pid.ToString().Length >= 10;
        }

        public bool isPadAcount()
        {
            if (isNoAcount())
            {
                return false;
            }
            return isGuestAccount() == false;
        }

        private string swizzlePid()
        {
            string value = pid.ToString();
            String result = String.Empty;
            // A ten-digit pid keeps its first digit in front, and the permutation below then reads
            // exactly nine characters from the rest.
            if (value.Length == 10)
            {
                result += value[0];
                value = value.Remove(0, 1);
            }
            // Example: "123456789" read at these indexes gives "159638247", which separateByComma
            // turns into "159,638,247"; "1123456789" becomes "1,159,638,247".
            int[] orders = { 0, 4, 8, 5, 2, 7, 1, 3, 6 };
            foreach (int i in orders)
            {
                result += value[i];
            }
            return separateByComma(result);
        }

        private string separateByComma(string value)
        {
            String result = string.Empty;
            int count = 0;
            // Walks from the last character and prepends a comma before every third character
            // counted from the right, so "1234" becomes "1,234".
            foreach (var c in value.Reverse())
            {
                if (count != 0)
                {
                    if (count % 3 == 0)
                    {
                        result = ',' + result;
                    }
                }
                result = c + result;
                ++count;
            }
            return result;
        }
    }
}
