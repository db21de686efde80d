namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The type of a serialized field that holds a bus event id, which quest components compare
    /// with the ids they receive. Its values are the YagaEvents ids, set from the data.
    /// </summary>
    public enum YagaEventsEnum : uint
    {
    }
}
