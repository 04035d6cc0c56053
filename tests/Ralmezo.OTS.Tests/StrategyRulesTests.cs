/*
 * Drives private members of the strategy workspace form through reflection. One test opens the
 * form via the Excel job, selects a definition, then applies each instance status and reads the
 * button enabled flags as a bit string. The other maps standalone controls plus a parameter
 * descriptor to typed parameter DTOs.
 */
using System.Reflection;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Excel.Client.Forms;
using Xunit;

namespace Ralmezo.OTS.Tests;

/// <summary>The rules the workspace rests on: button states per status and the parameter mapping.</summary>
public sealed class StrategyRulesTests(ExcelFixture excel) : ExcelJobTest(excel)
{
    /// <summary>
    /// Order fixes each button's position in the state string, so "010110" means Start, Stop and
    /// Update enabled.
    /// </summary>
    private static readonly string[] Buttons = ["btnCreate", "btnLifecycleStart", "btnLifecyclePause", "btnLifecycleStop", "btnUpdate", "btnUnload"];

    [Fact]
    public void ButtonsFollowTheInstanceStatus()
    {
        LogIn();
        Run("goto Z99");
        Run("press btnStrategy");
        var form = WaitForForm<StrategyWorkspaceForm>();
        try
        {
            // The lookup matches a single nullable status parameter, so the null case can be
            // passed too.
            var apply = typeof(StrategyWorkspaceForm).GetMethod("ApplyFormState", BindingFlags.NonPublic | BindingFlags.Instance, null, [typeof(StrategyInstanceStatus?)], null)!;
            string State(StrategyInstanceStatus? status) => OnForm(form, () =>
            {
                apply.Invoke(form, [status]);
                // One character per button in Buttons order, '1' when enabled.
                return string.Concat(Buttons.Select(b => Find<Button>(form, b).Enabled ? "1" : "0"));
            });

            // Waits for all six definitions before selecting; FindIndex yields -1 if the name is
            // absent.
            Assert.True(WaitUntil(() => OnForm(form, () => StrategyJobTests.Field<ComboBox>(form, "cmbDefinitions").Items.Count) == 6));
            OnForm(form, () => StrategyJobTests.Field<ComboBox>(form, "cmbDefinitions").SelectedIndex =
                StrategyJobTests.Field<ComboBox>(form, "cmbDefinitions").Items.Cast<StrategyDefinitionDto>().ToList().FindIndex(d => d.Name == "Momentum Scalper"));

            // With no instance, only Create is enabled.
            Assert.Equal("100000", State(null));
            Assert.Equal("010110", State(StrategyInstanceStatus.Created));
            Assert.Equal("001110", State(StrategyInstanceStatus.Started));
            Assert.Equal("010110", State(StrategyInstanceStatus.Paused));
            // Loading disables every button; a loss-limit breach leaves only Unload.
            Assert.Equal("000000", State(StrategyInstanceStatus.Loading));
            Assert.Equal("000001", State(StrategyInstanceStatus.LossLimitExceeded));
        }
        finally
        {
            // Runs even when an assertion fails, so the form is always closed.
            OnForm(form, form.Close);
        }
    }

    [Fact]
    public void ParameterControlsMapToTypedParameters()
    {
        var map = typeof(StrategyWorkspaceForm).GetMethod("MapControlToParameterDto", BindingFlags.NonPublic | BindingFlags.Static)!;
        StrategyParameterCreateDto Map(Control control, string type, string name = "P", string display = "") =>
            (StrategyParameterCreateDto)map.Invoke(null, [control, new StrategyParameterOutputDto { ParameterName = name, ParameterType = type, DisplayName = display }])!;

        // Boolean maps to the bool DTO, Double to decimal, Int64 to integer.
        Assert.True(((StrategyParameterBoolDto)Map(new CheckBox { Checked = true }, "Boolean")).DefaultValue);
        Assert.Equal(2.5m, ((StrategyParameterDecimalDto)Map(new NumericUpDown { DecimalPlaces = 1, Value = 2.5m }, "Double")).DefaultValue);
        Assert.Equal(7, ((StrategyParameterIntegerDto)Map(new NumericUpDown { Value = 7m }, "Int64")).DefaultValue);
        // A blank display name comes back as the parameter name.
        var text = (StrategyParameterStringDto)Map(new ComboBox { Text = "Passive" }, "ExecutionStyle", "ExecutionStyle", " ");
        Assert.Equal(("Passive", "ExecutionStyle"), (text.DefaultValue, text.DisplayName));
        // An exception thrown inside the invoked method surfaces wrapped by reflection.
        Assert.Throws<TargetInvocationException>(() => Map(new TextBox(), "Boolean"));
    }
}
