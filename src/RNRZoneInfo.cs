/// <summary>
/// One zone of the world: its name, the scene files of its normal and corrupt states and the
/// localization IDs of its location name. Empty strings mean the zone has no such scene or name.
/// </summary>
[System.Serializable]
public class RNRZoneInfo
{
    public string ZoneName = string.Empty;
    public string NormalLevel = string.Empty;
    public string CorruptLevel = string.Empty;
    public string LocationNameID = string.Empty;
    public string CorruptLocationNameID = string.Empty;
}
