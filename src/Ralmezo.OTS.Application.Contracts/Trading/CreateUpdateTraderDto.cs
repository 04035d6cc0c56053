using System.Collections.Generic;
using Ralmezo.OTS.Common.Enums.Trading;

namespace Ralmezo.OTS.Application.Contracts.Trading;

/// <summary>
/// Input for creating or updating a trader. A null Permission means no permission profile is sent
/// with the request. Role defaults to TraderRole.Default, while Status takes the enum's zero value.
/// </summary>
public class CreateUpdateTraderDto
{
    /// <summary>Gets or sets the name of the trader.</summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>Gets or sets the email address of the trader.</summary>
    public string Email { get; set; } = string.Empty;

    /// <summary>Gets or sets the document identifier of the trader.</summary>
    public string Document { get; set; } = string.Empty;

    /// <summary>Gets or sets the role of the trader within the system.</summary>
    public TraderRole Role { get; set; } = TraderRole.Default;

    /// <summary>Gets or sets the lifecycle status of the trader.</summary>
    public TraderStatus Status { get; set; }

    /// <summary>Gets or sets the permission profile configured for the trader.</summary>
    public CreateUpdateTraderPermissionDto? Permission { get; set; }

    /// <summary>Gets or sets the collection of associated trading accounts.</summary>
    public List<CreateUpdateTradingAccountDto> TradingAccounts { get; set; } = new();
}
