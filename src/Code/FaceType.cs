namespace FENROVAN.Code {
    /// <summary>
    /// Which face or faces of a panel a cutlist part has; Front is the default of a one-sided part.
    /// </summary>
    public enum FaceType {
        Front,
        Back,
        Both
    }
}
