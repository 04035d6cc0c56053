using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Ralmezo.OTS.Application.Contracts.Commons;

namespace Ralmezo.OTS.Application.Contracts.Orders;

/// <summary>
/// Transaction registration along with lookups for building the transaction form.
/// </summary>
public interface ITransactionAppService : IApplicationService
{
    /// <summary>Registers a transaction</summary>
    Task RegisterTransactionAsync(CreateTransactionDto input, CancellationToken cancellationToken = default);

    /// <summary>Gets dropdown list of venues</summary>
    Task<List<DropdownDto<System.Guid>>> GetDropdownVenueAsync(CancellationToken cancellationToken = default);

    /// <summary>Gets dropdown list of strategy instances</summary>
    Task<List<DropdownDto<System.Guid>>> GetDropdownStrategyInstanceAsync(CancellationToken cancellationToken = default);

    /// <summary>Gets dropdown list of symbols for a specific venue</summary>
    Task<List<DropdownDto<System.Guid>>> GetDropdownSymbolByVenueAsync(System.Guid venueId, bool? isTradable = null, CancellationToken cancellationToken = default);

    /// <summary>Gets dropdown list of fiat currency symbols</summary>
    Task<List<DropdownDto<System.Guid>>> GetDropdownFiatSymbolAsync(CancellationToken cancellationToken = default);
}
