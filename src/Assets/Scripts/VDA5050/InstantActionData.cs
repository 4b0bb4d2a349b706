using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Tin nhắn instantActions theo VDA 5050.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class InstantActionData
{
    public uint HeaderId { get; set; }
    public string Version { get; set; }
    public string Manufacturer { get; set; }
    public string SerialNumber { get; set; }
    public ActionData[] Actions { get; set; }
}

/// <summary>
/// Xác nhận kết quả của instant action gửi lên topic state.
/// </summary>
[JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
public class CancelConfirmationData
{
    public uint HeaderId { get; set; }
    public string Timestamp { get; set; }
    public string Version { get; set; }
    public string Manufacturer { get; set; }
    public string SerialNumber { get; set; }
    public ActionState[] ActionStates { get; set; }
}
