namespace Assets.GameLogic.Webservices
{
    /// <summary>
    /// Something that can be written to and read back from the bytes of a save slot
    /// </summary>
    public interface iSave
    {
        byte[] ToBytes();

        object ToObject(byte[] bytes);
    }
}
