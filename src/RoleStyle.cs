/// <summary>
/// A rider's look, in the 18-field order of Global.GetRoleRiderStyle(string[]).
/// </summary>
public struct RoleRiderStyle
{
    public string bikeName;
    public string bikeColor;
    public string bikeLogoColor;
    public string bodyType;
    public string suitID;
    public string suitColorStr;
    public string hairID;
    public string hairColorStr;
    public string helmetID;
    public string helmetColorStr;
    public string glassesID;
    public string glassesColorStr;
    public string glovestID;
    public string glovesColorStr;
    public string sockstID;
    public string socksColorStr;
    public string shoesID;
    public string shoesColorStr;
}

/// <summary>
/// A runner's look, in the 9-field order of Global.GetRoleRunnerStyle(string[]).
/// </summary>
public struct RoleRunnerStyle
{
    public string bodyType;
    public string topID;
    public string topColorID;
    public string bottomID;
    public string bottomColorID;
    public string hairID;
    public string hairColorID;
    public string socksID;
    public string shoesID;
}
