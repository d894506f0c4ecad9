/// <summary>
/// Callback signature that receives the selected language as an int.
/// </summary>
public delegate void LanguageChangeEvent(int language);
