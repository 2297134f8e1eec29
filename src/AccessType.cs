/*
 * Four access levels valued 0 to 3, each tagged with a Newtonsoft JsonProperty name that matches
 * the member.
 */
using Newtonsoft.Json;

[System.Serializable]
public enum AccessType
        {
            [JsonProperty("ACCESS_TYPE_UNSPECIFIED")]
            ACCESS_TYPE_UNSPECIFIED = 0,
            [JsonProperty("OPEN")]
            OPEN = 1,
            [JsonProperty("TRUSTED")]
            TRUSTED = 2,
            [JsonProperty("RESTRICTED")]
            RESTRICTED = 3,
        }
