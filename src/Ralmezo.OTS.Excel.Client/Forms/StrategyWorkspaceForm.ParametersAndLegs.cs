/*
 * Fills the strategy workspace's parameter grid and basket leg tabs, and holds the shared status
 * sets and fonts the form uses. Each definition parameter becomes a typed input placed in a
 * TableLayoutPanel and recorded in _paramControlMap by name. Each leg becomes a tab whose controls
 * sit in a dictionary keyed by field caption and stored in _legControlMap; SynchronizeWithLeadLeg
 * later reads those same keys. Symbol choices come from _cacheService per venue, and when several
 * venues are checked only the names all of them list are offered.
 */
using System.Globalization;
using System.Text.Json;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Common.Enums.MarketData;
using Ralmezo.OTS.Common.Enums.Orders;
using Ralmezo.OTS.Common.Enums.Strategy;

namespace Ralmezo.OTS.Excel.Client.Forms
{
	public sealed partial class StrategyWorkspaceForm
	{
		/// <summary>
		/// Created and Paused wait for Start; Loading and Stopping are transitions that lock every
		/// action; the final statuses only allow Unload.
		/// </summary>
		static StrategyWorkspaceForm()
		{
			// Started belongs with Loading and Stopping here, so the running set covers the
			// transitions as well as the started state.
			RunningStatuses = [StrategyInstanceStatus.Loading, StrategyInstanceStatus.Started, StrategyInstanceStatus.Stopping];
			PausedStatuses = [StrategyInstanceStatus.Created, StrategyInstanceStatus.Paused, StrategyInstanceStatus.Mismatched];
			FinalStatuses = [StrategyInstanceStatus.Stopped, StrategyInstanceStatus.StoppedByRecovery, StrategyInstanceStatus.Completed,
				StrategyInstanceStatus.LossLimitExceeded, StrategyInstanceStatus.Error];
			// The alive set is the union of the running and paused sets, so the final statuses are
			// exactly what it leaves out; both spread sets must be assigned above this line.
			IsAliveStatuses = [.. RunningStatuses, .. PausedStatuses];

			// The fonts are static and shared by every form instance, which lets static helpers
			// such as RenderNoParametersMessage and CreateControlForType use them.
			titleFont = new Font("Segoe UI", 9F, FontStyle.Bold);
			labelFont = new Font("Segoe UI", 9F);
			monoFont = new Font("Consolas", 9F);
			buttonFont = new Font("Segoe UI", 9F, FontStyle.Bold);
			labelItalicFont = new Font("Segoe UI", 9F, FontStyle.Italic);
		}

		/// <summary>
		/// Applies the buttons for the loaded instance, or creation mode when none is loaded.
		/// </summary>
		private void ApplyFormState() => ApplyFormState(_activeInstance?.Status);

		/// <summary>
		/// Every number goes through SetNumeric, so a risk value outside a control's configured
		/// range is clamped rather than making the NumericUpDown.Value setter throw.
		/// </summary>
		private void PopulateRiskDefaults(StrategyRiskParametersDto risk)
		{
			txtBaseCurrency.Text = risk.BaseCurrency;
			SetNumeric(numMaxSessionProfit, risk.MaxSessionProfit);
			SetNumeric(numMaxNotionalExposure, risk.MaxNotionalExposure);
			SetNumeric(numMaxSessionLoss, risk.MaxSessionLoss);
			SetNumeric(numMaxOpenOrders, risk.MaxOpenOrders);
			SetNumeric(numMaxConsecutiveRejections, risk.MaxConsecutiveRejections);
			SetNumeric(numMaxMarketDataLatencyMs, risk.MaxMarketDataLatencyMs);
			chkAutoStopOnSessionLoss.Checked = risk.AutoStopOnSessionLoss;
		}

		/// <summary>
		/// Clamps into [Minimum, Maximum]; for example, with a range of 0 to 100, a value of 250
		/// becomes 100 and -5 becomes 0.
		/// </summary>
		private static void SetNumeric(NumericUpDown input, decimal value) =>
			input.Value = Math.Min(input.Maximum, Math.Max(input.Minimum, value));

		/// <summary>
		/// Lays the parameters out left to right over the panel's columns, wrapping to a new row.
		/// </summary>
		private void RenderParametersInGrid(TableLayoutPanel panel, List<StrategyParameterOutputDto>? parameters, ref int row)
		{
			if (parameters is null || parameters.Count == 0) return;

			// A ColumnCount of zero is treated as one, which keeps the modulo below from dividing
			// by zero.
			int columns = Math.Max(1, panel.ColumnCount);
			for (int i = 0; i < parameters.Count; i++)
			{
				// With 3 columns and 7 parameters, indices 0–2 fill the starting row, 3–5 the
				// next, and 6 sits alone in column 0 of a third row; the final row++ then leaves
				// the caller on the row after that.
				if (i > 0 && i % columns == 0) row++;
				RenderParamByName(panel, parameters, parameters[i].ParameterName, i % columns, ref row);
			}
			row++;
		}

		private static void RenderNoParametersMessage(TableLayoutPanel panel, ref int row)
		{
			var message = new Label
			{
				Text = "This strategy definition exposes no configurable parameters.",
				Font = labelItalicFont,
				ForeColor = Color.DimGray,
				AutoSize = true,
				Margin = new Padding(4, 12, 4, 12)
			};
			// The message sits in column 0 of the current row and spans every column.
			panel.Controls.Add(message, 0, row);
			panel.SetColumnSpan(message, Math.Max(1, panel.ColumnCount));
			row++;
		}

		/// <summary>
		/// Places the named parameter's input at (column, row) without moving to the next row. A name
		/// the definition does not carry leaves the cell empty.
		/// </summary>
		private void RenderParamByName(TableLayoutPanel panel, List<StrategyParameterOutputDto>? parameters, string name, int column, ref int row)
		{
			// The lookup is case-insensitive and takes the first match.
			var parameter = parameters?.FirstOrDefault(p => p.ParameterName.Equals(name, StringComparison.OrdinalIgnoreCase));
			if (parameter is null) return;

			var input = CreateControlForType(parameter);
			input.Tag = parameter;
			// The Tag keeps the DTO with its control. A second render of the same name replaces
			// the earlier entry in the map.
			_paramControlMap[parameter.ParameterName] = input;

			// When DisplayName is blank, the caption is ParameterName rewritten by
			// ParameterNameRegex with a space between its two captured groups.
			string caption = string.IsNullOrWhiteSpace(parameter.DisplayName)
				? ParameterNameRegex().Replace(parameter.ParameterName, "$1 $2")
				: parameter.DisplayName;
			if (!string.IsNullOrWhiteSpace(parameter.Description))
			{
				_paramToolTip.SetToolTip(input, parameter.Description);
			}

			// Required parameters get " *" appended to their caption.
			AppendRowLayoutControl(panel, new Label { Text = caption + (parameter.IsRequired ? " *" : string.Empty) }, input, column, row);
		}

		/// <summary>
		/// Booleans get a CheckBox, numbers a NumericUpDown, enums and allowed-value lists a ComboBox
		/// of ComboDto keyed by Id (the enum's number where ParameterType names a common enum), and
		/// anything else a TextBox. The current value wins over the default.
		/// </summary>
		private static Control CreateControlForType(StrategyParameterOutputDto parameter)
		{
			// A null ParameterType becomes empty, matches no case in the switch and falls through
			// to the enum and text checks.
			var type = parameter.ParameterType?.ToLowerInvariant() ?? string.Empty;
			var value = parameter.CurrentValue ?? parameter.DefaultValue;
			// A string JsonElement is unwrapped with GetString so its text carries no JSON quotes.
			// Every other value, including numeric JsonElements, goes through Convert.ToString
			// with the invariant culture.
			var text = value is JsonElement { ValueKind: JsonValueKind.String } element ? element.GetString() : Convert.ToString(value, CultureInfo.InvariantCulture);

			switch (type)
			{
				case "boolean" or "bool":
					// Text that does not parse as a boolean leaves the box unchecked.
					return new CheckBox { Checked = bool.TryParse(text, out var flag) && flag, BackColor = Color.FloralWhite };

				case "decimal" or "double" or "long" or "int32" or "int64" or "int":
					// Integer types get no decimal places and default to int bounds. Other number
					// types get four places and default to -1e9 to 1e12 when MinValue or MaxValue
					// does not yield a number.
					bool whole = type is "long" or "int32" or "int64" or "int";
					var number = new NumericUpDown
					{
						DecimalPlaces = whole ? 0 : 4,
						Minimum = TryGetDecimal(parameter.MinValue, whole ? int.MinValue : -1_000_000_000m),
						Maximum = TryGetDecimal(parameter.MaxValue, whole ? int.MaxValue : 1_000_000_000_000m),
						ThousandsSeparator = true,
						TextAlign = HorizontalAlignment.Right,
						Font = monoFont,
						BackColor = Color.White
					};
					// The value is clamped into the bounds just set, with 0 given as the fallback.
					SetNumeric(number, TryGetDecimal(value, 0m));
					return number;
			}

			// The enum is looked up by name, ignoring case, among the types in the assembly that
			// declares OrderSide.
			var enumType = typeof(OrderSide).Assembly.GetTypes()
				.FirstOrDefault(t => t.IsEnum && t.Name.Equals(parameter.ParameterType, StringComparison.OrdinalIgnoreCase));
			// The type "enum" with neither a matching enum type nor AllowedValues still yields a
			// ComboBox, but with an empty list.
			if (enumType != null || parameter.AllowedValues is { Length: > 0 } || type == "enum")
			{
				// For an enum without AllowedValues, members whose number is 0 are left out; with
				// AllowedValues, only the listed names stay, and Id is the enum's number. Without
				// an enum, Ids are positions: AllowedValues ["Buy","Sell"] gives (0, "Buy") and
				// (1, "Sell").
				List<ComboDto> items = enumType != null
					? Enum.GetValues(enumType).Cast<Enum>()
						.Where(v => parameter.AllowedValues is not { Length: > 0 }
							? Convert.ToInt32(v, CultureInfo.InvariantCulture) != 0
							: parameter.AllowedValues.Contains(v.ToString(), StringComparer.OrdinalIgnoreCase))
						.Select(v => new ComboDto(Convert.ToInt32(v, CultureInfo.InvariantCulture), v.ToString()))
						.ToList()
					: (parameter.AllowedValues ?? []).Select((allowed, index) => new ComboDto(index, allowed)).ToList();

				// A BindingContext of its own lets the DataSource fill the items, and
				// SelectedIndex be set, before the combo is placed on a form.
				var combo = new ComboBox
				{
					DropDownStyle = ComboBoxStyle.DropDownList,
					BackColor = Color.White,
					ForeColor = Color.Black,
					DisplayMember = nameof(ComboDto.Name),
					ValueMember = nameof(ComboDto.Id),
					BindingContext = new BindingContext(),
					DataSource = items
				};
				// The current text matches by name, or as a number against Id; for example, "1"
				// selects the item with Id 1. With no match the binding's default selection stays.
				int selected = items.FindIndex(i => i.Name.Equals(text, StringComparison.OrdinalIgnoreCase)
					|| (int.TryParse(text, out var id) && i.Id == id));
				if (selected >= 0) combo.SelectedIndex = selected;
				return combo;
			}

			// Null text becomes an empty box.
			return new TextBox { Text = text ?? string.Empty, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle };
		}

		/// <summary>
		/// Lists the symbols of one venue (venueId, else the venue ComboBox's selection) and selects
		/// the ticker when it is among them.
		/// </summary>
		private void RefreshLegSymbols(ComboBox venue, ComboBox symbol, string? ticker = null, Guid? venueId = null)
		{
			// A non-empty venueId takes precedence over the selection. If the selection is not a
			// Guid, the id is Guid.Empty and the list is emptied.
			Guid id = venueId is Guid given && given != Guid.Empty ? given : venue.SelectedValue is Guid chosen ? chosen : Guid.Empty;
			BindSymbols(symbol, id == Guid.Empty ? [] : _cacheService.GetCachedSymbolsByVenue(id), ticker);
		}

		/// <summary>
		/// ComboBox twin of RefreshMultipleVenueSymbolsList: the symbols every checked venue lists.
		/// </summary>
		private void RefreshMultipleVenueSymbols(CheckedListBox venues, ComboBox symbol, string? ticker)
		{
			var venueIds = venues.CheckedItems.OfType<ComboDto>().Select(v => v.Value).ToList();
			// With no venue checked, the list is empty. Otherwise the first venue's symbols seed
			// the list and each further venue keeps only names it also lists, ignoring case; the
			// kept entries are the first venue's ComboDto objects.
			var common = venueIds.Count == 0 ? [] : _cacheService.GetCachedSymbolsByVenue(venueIds[0]);
			foreach (var venueId in venueIds.Skip(1))
			{
				var listed = _cacheService.GetCachedSymbolsByVenue(venueId);
				common = common.Where(s => listed.Any(l => l.Name.Equals(s.Name, StringComparison.OrdinalIgnoreCase))).ToList();
			}
			BindSymbols(symbol, common, ticker);
		}

		private static void BindSymbols(ComboBox symbol, List<ComboDto> symbols, string? ticker)
		{
			Bind(symbol, symbols, nameof(ComboDto.Value));
			// A null ticker, or one not in the list, leaves the selection as Bind left it.
			int match = ticker is null ? -1 : symbols.FindIndex(s => s.Name.Equals(ticker, StringComparison.OrdinalIgnoreCase));
			if (match >= 0) symbol.SelectedIndex = match;
		}

		/// <summary>
		/// Copies the Lead leg's side and instrument type into every follower leg's disabled selectors.
		/// </summary>
		private void SynchronizeWithLeadLeg()
		{
			// The lead is the first leg whose "Execution Role" text reads Lead; with no lead,
			// nothing is copied.
			var lead = _legControlMap.Values.FirstOrDefault(c => c.TryGetValue("Execution Role", out var role)
				&& role.Text.Equals("Lead", StringComparison.OrdinalIgnoreCase));
			if (lead is null) return;

			// Legs are compared by dictionary reference, so only the lead's own dictionary is
			// skipped.
			foreach (var follower in _legControlMap.Values.Where(c => c != lead))
			{
				foreach (var key in new[] { "Order Side", "Instrument Type" })
				{
					// Only ComboBoxes present in both legs are copied, and only when the lead has
					// a selection.
					if (lead.TryGetValue(key, out var source) && source is ComboBox leadBox
						&& follower.TryGetValue(key, out var target) && target is ComboBox followerBox
						&& leadBox.SelectedValue != null)
					{
						followerBox.SelectedValue = leadBox.SelectedValue;
					}
				}
			}
		}

		/// <summary>
		/// One tab per basket leg: venues and instruments are checked lists, the instruments being
		/// those that every checked venue lists.
		/// </summary>
		private void BuildBasketLegsUI(List<StrategyParameterOutputDto> parameters, List<StrategyDefinitionLegDto> legs, List<ComboDto> availableVenues)
		{
			// Tabs are added in SequenceNumber order.
			foreach (var leg in legs.OrderBy(l => l.SequenceNumber))
			{
				// An empty SymbolId gives no ticker, so no instrument is preselected.
				string? ticker = leg.SymbolId == Guid.Empty ? null : _cacheService.GetSymbolTicker(leg.SymbolId);

				var venues = new CheckedListBox { CheckOnClick = true, Height = 80, BorderStyle = BorderStyle.FixedSingle, DisplayMember = nameof(ComboDto.Name) };
				foreach (var venue in availableVenues)
				{
					// A venue starts checked when its Value is among the leg's VenuePoolIds; null
					// pools leave all venues unchecked.
					venues.Items.Add(venue, leg.VenuePoolIds?.Contains(venue.Value) == true);
				}

				var instruments = new CheckedListBox { CheckOnClick = true, Height = 80, BorderStyle = BorderStyle.FixedSingle };
				var streams = new CheckedListBox { CheckOnClick = true, Height = 65, BorderStyle = BorderStyle.FixedSingle };
				foreach (MarketDataStream stream in Enum.GetValues(typeof(MarketDataStream)))
				{
					// None and All are left out of the list; each other stream is checked when the
					// leg's flags include it.
					if (stream is not MarketDataStream.None and not MarketDataStream.All)
					{
						streams.Items.Add(stream, leg.MarketDataStream.HasFlag(stream));
					}
				}

				// These keys are the names SynchronizeWithLeadLeg looks up. "Execution Role" holds
				// the StrategyRole name, so a Lead role matches there. Depth is clamped to 1–5,
				// with null giving 1, and metadata is shown as "key=value; key=value".
				var controls = new Dictionary<string, Control>
				{
					{ "Execution Role", new TextBox { Text = leg.StrategyRole.ToString(), ReadOnly = true, BorderStyle = BorderStyle.FixedSingle } },
					{ "Strategy Group", new TextBox { Text = leg.StrategyGroup, BorderStyle = BorderStyle.FixedSingle } },
					{ "Active State", new CheckBox { Checked = leg.IsActive, BackColor = Color.FloralWhite } },
					{ "Venue Pools", venues },
					{ "Instrument Key", instruments },
					{ "Market Data Stream", streams },
					{ "Order Book Max Depth", new NumericUpDown { Minimum = 1, Maximum = 5, Value = Math.Min(5, Math.Max(1, leg.OrderBookMaxDepth ?? 1)) } },
					{ "Execution Condition", new TextBox { Text = leg.ExecutionCondition, BorderStyle = BorderStyle.FixedSingle } },
					{ "Leg Metadata", new TextBox { Text = leg.Metadata != null ? string.Join("; ", leg.Metadata.Select(kv => $"{kv.Key}={kv.Value}")) : " ", BorderStyle = BorderStyle.FixedSingle } }
				};

				var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true, BackColor = Color.FloralWhite };
				// Three equal columns take the fields in order: field index 4 lands at column 1,
				// row 1, and the nine fields fill three rows.
				for (int c = 0; c < 3; c++) layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
				int index = 0;
				// The loop runs over a ToList snapshot, so changes made to controls while rows are
				// added do not disturb it.
				foreach (var field in controls.ToList())
				{
					AddLegFieldRow(layout, field.Key, field.Value, controls, column: index % 3, row: index / 3);
					index++;
				}

				// ItemCheck fires before the new check state is applied, so BeginInvoke defers the
				// refresh until CheckedItems reflects the click.
				venues.ItemCheck += (s, e) => BeginInvoke(new Action(() => RefreshMultipleVenueSymbolsList(venues, instruments, ticker)));
				// The initial fill uses the venues checked from the leg's pools.
				RefreshMultipleVenueSymbolsList(venues, instruments, ticker);

				// Legs are keyed by name, so a later leg with the same name replaces the earlier
				// entry.
				_legControlMap[leg.Name] = controls;
				var page = new TabPage($"Leg {leg.SequenceNumber}: {leg.Name}") { BackColor = Color.FloralWhite, Padding = new Padding(6) };
				page.Controls.Add(layout);
				tabLegsContainer.TabPages.Add(page);
			}
		}
	}
}
