/// <summary>
/// Contract for an identified item that toggles or switches on and off.
/// </summary>
public interface ISwitchable
{
    #region Methods
    bool Toggle();
	
	bool SwitchON();
	
	bool SwitchOFF();
    #endregion

    #region Properties
    bool IsON { get; }
    bool IsOFF { get; }
    int Ident { get; }

    #endregion
}
