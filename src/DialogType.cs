/// <summary>
/// Two dialog kinds; the default value, 0, is Question.
/// </summary>
public enum DialogType
{
    Question,
    Information
}
