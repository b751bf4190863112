namespace FENROVAN.Code {
    using System;
    using System.Linq;
    using System.IO;
    using System.Windows.Forms;
    using System.Drawing;

    using FENROVAN;
    using FENROVAN.Annotations;

    public static class ExtensionMethods
    {
        /// <summary>
        /// Replaces invalid characters in path and filename.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string RemoveUnnecessary(this string source)
        {
            // The two sets overlap; duplicates inside a character class are harmless. Example:
            // "a:b?.txt" becomes "a_b_.txt". A null source throws from Regex.Replace.
            var invalid = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());

            var r = new System.Text.RegularExpressions.Regex("[" + System.Text.RegularExpressions.Regex.Escape(invalid) + "]");
            return r.Replace(source, "_");
        }

        /// <summary>
        /// Loops through all form controls and call SetStyle() method against each child.
        /// </summary>
        /// <param name="form"></param>
        public static void FixFlatStyleEx(this Form form) {
            if (form == null) {
                return;
            }
            try {
                // Only top-level controls are walked here because SetStyle recurses into children.
                foreach (Control control in form.Controls) {
                    SetStyle(control);
                }
            }
            catch (Exception) {
            }
        }

        public static string GetFilePathValueEx(this TextBox tb)
        {
            if (tb == null)
                return string.Empty;

            // Tag holds the full path stored by SetFilePathTextEx, while Text may show the
            // ellipsis-shortened form, so Tag wins when set.
            string s = tb.Tag == null ? tb.Text : (string)tb.Tag;

            return s.Trim();
        }

        public static void SetFilePathTextEx(this TextBox tb, string text)
        {
            if (tb == null)
                return;

            // Tag is written first so the untruncated path survives; null text leaves both Tag and
            // Text empty.
            tb.Tag = text ?? string.Empty;
            tb.Text = TruncateFilePathEx(text, tb, true);
        }

        public static void SetToolTipEx(this Control control, string caption)
        {
            if (control != null)
                SetToolTipEx(control, null, caption);
        }

        public static void SetToolTipEx(this Control control, ToolTip toolTip, string caption)
        {
            if (control == null)
                return;

            // Without a supplied ToolTip a new one is created on each call.
            if (toolTip == null)
                toolTip = new ToolTip();

            toolTip.SetToolTip(control, caption);
        }

        /// <summary>
        /// Prepares string to be put on screen in single line. If string's length is greater for given control's size, cuts it out showing first and last part.
        /// Sets the full string as tooltip.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="control"></param>
        [UsedImplicitly]
        public static string TruncateFilePathEx(this string s, Control control) {
            return TruncateFilePathEx(s, control, true);
        }

        /// <summary>
        /// Prepares string to be put on screen in single line. If string's length is greater for given control's size, cuts it out showing first and last part.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="control"></param>
        /// <param name="setToolTip"></param>
        public static string TruncateFilePathEx(this string s, Control control, bool setToolTip)
        {
            if (s == null)
                return string.Empty;

            if (control == null)
                return s;

            var t = TruncateFilePathEx(s, control.Font, control.Width, control.Height);
            // The tooltip always shows the untruncated s, not the shortened display text.
            if (setToolTip)
                SetToolTipEx(control, s);

            return t;
        }

//After all this is complete, argument "s" has no changes and still contains the original string.
public static string TruncateFilePathEx(this string s, Font font, int width, int height)
{
	if (s == null) {
		return string.Empty;
	}	else {
		// ModifyString makes MeasureText write the shortened text into the string's own buffer, so
		// it works on a copy to leave s and any shared instance untouched.
		string text = string.Copy(s.Trim());
		string result = text;

		try {
			Size proposedSize = new Size(width, height);
			TextRenderer.MeasureText(text, font, proposedSize, TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis);

			// The buffer keeps its length; the shortened text ends at the first NUL, and
			// everything from there on is cut off.
			int nulIndex = text.IndexOf('\0');
			if (nulIndex > 0) {
				text = text.Substring(0, nulIndex);
			}
		}
		catch {
			text = result;
		}


		return text;
	}
}

        /// <summary>
        /// Change FlatStyle property for given control, and for all child controls recursively from the system processed by GDI+ to 'System'.
        /// </summary>
        /// <param name="control"></param>
        public static void SetStyle(Control control) {
            if (control == null) {
                return;
            }
            try {
                // A control without a FlatStyle property makes the dynamic assignment throw; that
                // is swallowed in its own try so the children below are still visited.
                if ((!string.IsNullOrEmpty(control.Text))
                        || control is PropertyGrid
                        || control is TextBox
                        ) {
                    ((dynamic)control).FlatStyle = FlatStyle.System;
                }
            }
            catch {
            }

            try {
                if (control.HasChildren == true) {
                    foreach (Control c in control.Controls) {
                        SetStyle(c);
                    }
                }
            }
            catch {
            }
        }
    }
}
