namespace FENROVAN.Code {
    /// <summary>
    /// What the cutlist readers and the batch need of a definition: the cabinet product and its settings.
    /// </summary>
    public interface IDefinition {
        Globals.CabinetProduct Product { get; }
        Settings MySettings { get; }
    }
}
