/*
 * JSON shape mapping mid, total_amount and service_count onto MachineNo, InsertedAmount and
 * ServiceCount.
 */
using Newtonsoft.Json;

public class SettlementItem
{
    [JsonProperty("mid")]
    public int MachineNo { get; set; }

    [JsonProperty("total_amount")]
    public int InsertedAmount { get; set; }

    [JsonProperty("service_count")]
    public int ServiceCount { get; set; }
}
