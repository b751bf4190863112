using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using FENROVAN.ResourceStrings;
using Infragistics.Win.UltraWinGrid;
using Mastercam.App.Types;
using Mastercam.Database;
using Mastercam.Database.Types;
using Mastercam.IO;
using Mastercam.IO.Types;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// Checks on grid edits, the open drawing and the host. A grid check that fails cancels the
    /// edit and shows its message (no dialog under automated testing); callers show nothing.
    /// </summary>
    public class ValidationManager : SingletonBehaviour<ValidationManager>
    {
        /// <summary>
        /// True when the host is the educational build (its product name holds the EducationalSim
        /// text); its drawings then use .emcam instead of .mcam.
        /// </summary>
        public static bool IsEducationalSim()
        {
            var product = Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? string.Empty;
            var educational = ApplicationStrings.EducationalSim;
            return !string.IsNullOrEmpty(educational) && product.IndexOf(educational, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsNumeric(string value)
        {
            return double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out _);
        }

        /// <summary>
        /// Priority is a whole number of 1 or more.
        /// </summary>
        public static bool IsValidPriority(BeforeCellUpdateEventArgs e)
        {
            var ok = int.TryParse(NewText(e), NumberStyles.Integer, CultureInfo.CurrentCulture, out var value) && value >= 1;
            return ok || Refuse(e, ApplicationStrings.ValueMustBeEqualToOrGreaterThan1);
        }

        /// <summary>
        /// Number of sheets of a material: a whole number of 0 or more (0 = as many as needed).
        /// </summary>
        public static bool IsValidQuantity(BeforeCellUpdateEventArgs e)
        {
            var ok = int.TryParse(NewText(e), NumberStyles.Integer, CultureInfo.CurrentCulture, out var value) && value >= 0;
            return ok || Refuse(e, ApplicationStrings.ValueGreaterThanOrEqualTo0Message);
        }

        /// <summary>
        /// Part quantity and the speed and feed overrides: 1 or more.
        /// </summary>
        public static bool IsValidQuantityOne(BeforeCellUpdateEventArgs e)
        {
            var ok = double.TryParse(NewText(e), NumberStyles.Any, CultureInfo.CurrentCulture, out var value) && value >= 1;
            return ok || Refuse(e, ApplicationStrings.ValueMustBeEqualToOrGreaterThan1);
        }

        /// <summary>
        /// An angle from 0 to 360 degrees, both included.
        /// </summary>
        public static bool IsAngle(BeforeCellUpdateEventArgs e)
        {
            var ok = double.TryParse(NewText(e), NumberStyles.Any, CultureInfo.CurrentCulture, out var value) && value >= 0 && value <= 360;
            return ok || Refuse(e, ApplicationStrings.ValueGreaterThanOrEqualTo0OrEqual360Message);
        }

        /// <summary>
        /// Face is F (front) or B (back), in either case.
        /// </summary>
        public static bool IsValidFace(BeforeCellUpdateEventArgs e)
        {
            var face = NewText(e).Trim().ToUpperInvariant();
            return face == "F" || face == "B" || Refuse(e, ApplicationStrings.ValueMustBeFOrBMessage);
        }

        public static MCamReturn IsDrawingOpen()
        {
            var geometry = SearchManager.GetGeometry();
            if (geometry != null && geometry.Any())
            {
                return MCamReturn.NoErrors;
            }
            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.NoDrawingMessage, MessageSeverityType.Error, MCamReturn.ErrorExit);
        }

        public static MCamReturn IsDrawingSaved()
        {
            var fileName = FileManager.CurrentFileName;
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                return MCamReturn.NoErrors;
            }
            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.SaveDrawingMessage, MessageSeverityType.Error, MCamReturn.ErrorExit);
        }

        /// <summary>
        /// True when no level with this name holds geometry (or no level has the name).
        /// </summary>
        public static bool NamedLevelHasNoGeometry(string levelName)
        {
            var named = LevelsManager.GetLevelNumbersByName(levelName) ?? new int[0];
            var withGeometry = LevelsManager.GetLevelNumbersWithGeometry() ?? new int[0];
            return !named.Intersect(withGeometry).Any();
        }

        /// <summary>
        /// Nesting moves the parts' toolpaths onto the sheets, so a part without operations is
        /// reported only when parts are nested.
        /// </summary>
        public static bool PartHasToolpaths(bool nestParts)
        {
            return !nestParts || DrawingHasOperation();
        }

        public static bool DrawingHasOperation()
        {
            var operations = SearchManager.GetOperations();
            return operations != null && operations.Any(o => o != null);
        }

        /// <summary>
        /// The operation types the add-in can bind and edit (as DataTableManager lists them).
        /// </summary>
        public bool IsOperationTypeSupported(OperationType operationType)
        {
            return DataTableManager.Instance.IsOperationTypeSupportedAtThisTime(operationType);
        }

        private static string NewText(BeforeCellUpdateEventArgs e)
        {
            return Convert.ToString(e.NewValue, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        private static bool Refuse(BeforeCellUpdateEventArgs e, string message)
        {
            e.Cancel = true;
            UtilityService.Instance.DisplayMessage(message);
            return false;
        }
    }
}
