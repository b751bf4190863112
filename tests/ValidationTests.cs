/*
 * Checks each column rule in ValidationManager against sample values, including boundaries: each
 * rule both returns whether a value is accepted and sets Cancel on the event args when it is not.
 * The Theory data sets the edges, e.g. angles from 0 to 360 accepted, 360.5 and -1 refused, and
 * Priority needing a whole number of at least 1.
 */
using System;
using System.Reflection;
using FENROVAN.Code.Managers;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>
    /// The cell rules the main and Mastercam screens apply in BeforeCellUpdate: a refused value cancels the edit.
    /// </summary>
    public class ValidationTests
    {
        public ValidationTests()
        {
            // The value is discarded; the property is read only for whatever its getter does.
            _ = Host.SharedFolder;
            ATFService.Instance.AutomatedTestingEnabled = true;
        }

        [Theory]
        [InlineData("Priority", "1", true)]
        [InlineData("Priority", "0", false)]
        [InlineData("Priority", "1.5", false)]
        [InlineData("Quantity", "0", true)]
        [InlineData("Quantity", "-1", false)]
        [InlineData("Qty", "1", true)]
        [InlineData("Qty", "0", false)]
        [InlineData("Speed", "abc", false)]
        [InlineData("Angle", "0", true)]
        [InlineData("Angle", "360", true)]
        [InlineData("Angle", "360.5", false)]
        [InlineData("Angle", "-1", false)]
        [InlineData("Face", "b", true)]
        [InlineData("Face", "X", false)]
        public void A_cell_value_outside_its_column_rule_is_refused(string column, string value, bool accepted)
        {
            // The event args are built through reflection so that any non-public constructor is
            // found, with a null cell and the raw text as the new value.
            var e = (BeforeCellUpdateEventArgs)Activator.CreateInstance(typeof(BeforeCellUpdateEventArgs),
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { null, value }, null);
            Func<BeforeCellUpdateEventArgs, bool> rule;
            switch (column)
            {
                case "Priority": rule = ValidationManager.IsValidPriority; break;
                case "Quantity": rule = ValidationManager.IsValidQuantity; break;
                case "Angle": rule = ValidationManager.IsAngle; break;
                case "Face": rule = ValidationManager.IsValidFace; break;
                // Qty, Speed and any other unnamed column all fall to IsValidQuantityOne, so "abc"
                // under Speed tests that rule's refusal of non-numbers.
                default: rule = ValidationManager.IsValidQuantityOne; break;
            }

            Assert.Equal(accepted, rule(e));
            // A refused value must also set Cancel, so Cancel is always the opposite of the rule's
            // answer.
            Assert.Equal(!accepted, e.Cancel);
        }
    }
}
