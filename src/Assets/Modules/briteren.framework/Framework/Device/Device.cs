/*
 * Reports client details: clientType returns Android on every platform, and deviceModel and
 * osVersion return Unity's SystemInfo strings with every space removed.
 */
using UnityEngine;

namespace briteren.framework {
    public class Device {
        public enum ClientType {
            iPhone = 0,
            Android = 1,
            DevelopPC = 99,
        }

        static public ClientType clientType {
            get {
                return ClientType.Android;
            }
        }

        static public string deviceModel {
            get {
                // Each read queries SystemInfo again; a model string "Model X 1" comes back as
                // "ModelX1".
                return SystemInfo.deviceModel.Replace(" ", string.Empty);
            }
        }

        static public string osVersion {
            get {
                return SystemInfo.operatingSystem.Replace(" ", string.Empty);
            }
        }
    }
}
