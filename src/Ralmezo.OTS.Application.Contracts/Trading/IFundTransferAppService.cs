/*
 * Creates fund transfers and returns the new transfer's Guid. It also supplies the venue list as
 * Guid-keyed dropdown items.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Ralmezo.OTS.Application.Contracts.Commons;

namespace Ralmezo.OTS.Application.Contracts.Trading;

public interface IFundTransferAppService
{
    /// <summary>Creates a new fund transfer.</summary>
    Task<Guid> CreateAsync(CreateFundTransferDto input, CancellationToken cancellationToken = default);

    /// <summary>Gets dropdown list of venues.</summary>
    Task<List<DropdownDto<Guid>>> GetVenuesDropdown(CancellationToken cancellationToken = default);
}
