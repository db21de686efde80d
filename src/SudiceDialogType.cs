/// <summary>
/// Whether a Sudice dialogue plays a conversation or offers a set of choices.
/// </summary>
public enum SudiceDialogType
{
    Dialogue,
    Choice
}
