namespace yaga.code.game.user_data.data
{
    /// <summary>
    /// One saved world flag: an id and its state, both strings. Printed as "id == state" in logs.
    /// </summary>
    [System.Serializable]
    public class WorldFlag
    {
        public string Id;
        public string State;

        public WorldFlag(string id, string state)
        {
            Id = id;
            State = state;
        }

        public override string ToString()
        {
            return $"{Id} == {State}";
        }
    }
}
