/// <summary>
/// One option of a Sudice dialogue: the text shown for it and the data that tells the caller
/// what picking it means.
/// </summary>
public struct SudiceDialogueChoice
{
    public string Text;
    public object Data;
}
