/*
 * JSON shape mapping mid and total_amount onto MachineNo and DeletedAmount.
 */
using Newtonsoft.Json;

public class DeleteItem
{
    [JsonProperty("mid")]
    public int MachineNo { get; set; }

    [JsonProperty("total_amount")]
    public int DeletedAmount { get; set; }
}
