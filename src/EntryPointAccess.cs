/*
 * Three entry-point access options valued 0 to 2, each tagged with a JsonProperty name that
 * matches the member.
 */
using Newtonsoft.Json;

[System.Serializable]
public enum EntryPointAccess
        {
            [JsonProperty("ENTRY_POINT_ACCESS_UNSPECIFIED")]
            ENTRY_POINT_ACCESS_UNSPECIFIED = 0,
            [JsonProperty("ALL")]
            ALL = 1,
            [JsonProperty("CREATOR_APP_ONLY")]
            CREATOR_APP_ONLY = 2,
        }
