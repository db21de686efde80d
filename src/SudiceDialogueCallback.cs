/// <summary>
/// Called when a Sudice dialogue ends, with its results and the tag the caller passed in.
/// </summary>
public delegate void SudiceDialogueCallback(SudiceDialogueResults results, object tag);
