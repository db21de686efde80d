/// <summary>
/// Outcome of a Sudice dialogue; PlayerSelection is null when the dialogue ended without a pick.
/// </summary>
public class SudiceDialogueResults
{
    public SudiceDialogueChoice? PlayerSelection;
}
