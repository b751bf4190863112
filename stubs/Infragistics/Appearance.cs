// Small replacement of the grid library's appearance and resource-text classes (not the real product):
// only what the add-in sets; colour and bold reach the displayed cell, the rest is kept and ignored.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>Look of a cell, row, header or button. A cell's appearance is painted on that cell.</summary>
    public class Appearance
    {
        private Color foreColor;

        public Appearance()
        {
            FontData = new FontData(this);
        }

        /// <summary>Called when a displayed property changes (set by the owning cell).</summary>
        internal Action<Appearance> Changed;

        public Color BackColor { get; set; }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; Changed?.Invoke(this); }
        }

        public FontData FontData { get; }

        public object Image { get; set; }

        public HAlign ImageHAlign { get; set; }

        public VAlign ImageVAlign { get; set; }

        public Alpha BackColorAlpha { get; set; }

        public int AlphaLevel { get; set; }

        public TextTrimming TextTrimming { get; set; }
    }

    /// <summary>Font settings of an <see cref="Appearance"/>.</summary>
    public class FontData
    {
        private readonly Appearance owner;
        private DefaultableBoolean bold;

        internal FontData(Appearance owner)
        {
            this.owner = owner;
        }

        public DefaultableBoolean Bold
        {
            get { return bold; }
            set { bold = value; owner.Changed?.Invoke(owner); }
        }
    }
}

namespace Infragistics.Shared
{
    /// <summary>Replaces the grid's built-in texts (e.g. the delete prompt) by name.</summary>
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public void SetCustomizedString(string name, string value)
        {
            strings[name] = value;
        }

        internal string Get(string name, string fallback)
        {
            return strings.TryGetValue(name, out var s) && !string.IsNullOrEmpty(s) ? s : fallback;
        }
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Holder of the process-wide text customizer used by every grid.</summary>
    public static class Resources
    {
        public static Infragistics.Shared.ResourceCustomizer Customizer { get; } = new Infragistics.Shared.ResourceCustomizer();
    }
}
