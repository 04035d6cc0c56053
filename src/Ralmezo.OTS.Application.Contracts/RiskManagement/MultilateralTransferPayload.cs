/*
 * Positional record holding one source position and a list of destination positions, both typed as
 * object; record equality compares the list by reference, not by its items.
 */
using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.RiskManagement;

public record MultilateralTransferPayload(object SourcePosition, List<object> DestinationPositions);
