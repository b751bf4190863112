namespace FENROVAN.Code.Models {
    /// <summary>
    /// One part label of a nested sheet, as read from the LABELS of the nesting report; PartId holds an integer text.
    /// </summary>
    public sealed class Label {
        public string PartName { get; set; }
        public string PartLabel { get; set; }
        public string PartReference { get; set; }
        public string PartId { get; set; }
        public string PartPriority { get; set; }
        public string PartLength { get; set; }
        public string PartWidth { get; set; }
        public string PartCentreX { get; set; }
        public string PartCentreY { get; set; }
        public string InstanceCenterX { get; set; }
        public string InstanceCenterY { get; set; }
        public string InstanceReference { get; set; }
    }
}
