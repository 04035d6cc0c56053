/*
 * Sends strategy-engine operations from the Excel client to a backend HTTP API under
 * api/ops/strategy and reads typed results back. Both the heartbeat probe and every command go
 * through the base class's ExecuteAsync. The probe swallows failures and returns null or
 * Unreachable, while commands funnel through PostCommandAsync, which logs a failed status with the
 * correlation id and then throws. Lifecycle commands are posted as they are, whereas create,
 * parameter updates and pricing-pair edits are repacked into a StrategyOperationRequest whose
 * payload is a dictionary of named fields.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.Commands;
using Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;
using Ralmezo.OTS.Application.Contracts.Strategy;
using Ralmezo.OTS.Excel.Client.Core;
using Ralmezo.OTS.Excel.Client.UI;
using Ralmezo.OTS.Common.Enums.Strategy;
using Ralmezo.OTS.Host.Core.Trading.RealtimeApi.Commands;
namespace Ralmezo.OTS.Excel.Client.Services;

/// <summary>
/// The caller supplies the HttpClient, which goes straight to ServiceBase; JsonOptions and
/// ExecuteAsync are inherited from there.
/// </summary>
internal sealed class StrategyService(HttpClient httpClient) : ServiceBase(httpClient)
{
    /// <summary>
    /// Relative path resolved against the HttpClient's BaseAddress, so the heartbeat goes to
    /// api/ops/strategy/heartbeat and a start command to api/ops/strategy/start.
    /// </summary>
    private const string StrategyEndpointBase = "api/ops/strategy";

    #region -- Telemetry Integration --
    /// <summary>
    /// Resolved once when the service is constructed and shared by the logging in every method
    /// below.
    /// </summary>
    private readonly DiagnosticManager _diag = OtsContainer.GetRequiredService<DiagnosticManager>();
    #endregion -- Telemetry Integration --

    #region -- Observability & Diagnostics --

    /// <summary>
    /// Yields the engine's reported status, Unreachable for a non-success HTTP status, and null for
    /// cancellation, timeout, any other exception or a null body.
    /// </summary>
    internal async Task<StrategyEngineStatus?> GetEngineStatusAsync(CancellationToken ct = default)
    {
        try
        {
            // Passes false and 0 to ExecuteAsync, where PostCommandAsync passes true and 3.
            return await ExecuteAsync(async client =>
            {
                // The linked source fires when either the caller's token is cancelled or two
                // seconds pass on the GET, so a hung heartbeat ends as an
                // OperationCanceledException and yields null instead of blocking the caller.
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
                cts.CancelAfter(TimeSpan.FromSeconds(2));

                var response = await client.GetAsync($"{StrategyEndpointBase}/heartbeat", cts.Token).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    _diag.Log("WARN", $"Heartbeat check returned non-success status: {response.StatusCode}");
                    // A server that answers with an error status counts as Unreachable, which is
                    // distinct from the null returned when no answer arrives.
                    return StrategyEngineStatus.Unreachable;
                }
                    
                var stats = await response.Content.ReadFromJsonAsync<EngineStatusDto>(JsonOptions, ct).ConfigureAwait(false);
                // A JSON null body leaves stats null, so the result is null rather than
                // Unreachable.
                return stats?.Status;
            }, false, 0).ConfigureAwait(false);
        }
        catch (OperationCanceledException) { return null; }
        catch (Exception ex) 
        { 
            _diag.Log("ERROR", $"Engine Heartbeat failed: {ex.Message}");
            return null; 
        }
    }
    #endregion

    #region -- Command Execution --

    /// <summary>
    /// Posts command as JSON to api/ops/strategy/{action} and deserializes the response body into
    /// T; correlationId is used only in the failure log.
    /// </summary>
    private async Task<T?> PostCommandAsync<T>(string action, object command, long correlationId, CancellationToken ct)
    {
        return await ExecuteAsync(async client =>
        {
            var response = await client.PostAsJsonAsync($"{StrategyEndpointBase}/{action}", command, JsonOptions, ct).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                // Logging first keeps the action and correlation id in diagnostics, because the
                // HttpRequestException thrown next does not carry them; that exception is not
                // caught in this method.
                _diag.Log("ERROR", $"Command {action} failed. CorrelationId: {correlationId}. Status: {response.StatusCode}");
                
                response.EnsureSuccessStatusCode();
            }
            
            return await response.Content.ReadFromJsonAsync<T>(JsonOptions, ct).ConfigureAwait(false);
        }, true, 3).ConfigureAwait(false);
    }

    public Task<CreateStrategyInstanceResult?> CreateAsync(CreateStrategyInstanceCommand cmd, CancellationToken ct)
    {
        var payload = new Dictionary<string, object?>
        {
            ["StrategyDefinitionId"] = cmd.StrategyDefinitionId,
            ["StrategyInstanceName"] = cmd.StrategyInstanceName,
            ["PluginName"] = cmd.PluginName,
            ["PortfolioId"] = cmd.PortfolioId,
            ["RuntimeRiskParameters"] = cmd.RuntimeRiskParameters,
            ["Parameters"] = cmd.Parameters,
            ["Legs"] = cmd.Legs
        };

        // Guid.Empty fills the instance-id position, where the update and pair methods pass
        // cmd.StrategyInstanceId; the payload keys match the command's property names.
        var request = new StrategyOperationRequest(Guid.Empty, cmd.Meta.CorrelationId, null, payload);

        return PostCommandAsync<CreateStrategyInstanceResult>("create", request, request.CorrelationId, ct);
    }

    /// <summary>
    /// Start through StopAll send the command object itself as the JSON body, with no
    /// StrategyOperationRequest wrapper.
    /// </summary>
    public Task<StrategyInitializationResult?> StartAsync(StartStrategyInstanceCommand cmd, CancellationToken ct = default)
        => PostCommandAsync<StrategyInitializationResult>("start", cmd, cmd.Meta.CorrelationId, ct);

    public Task<StrategyOperationResult?> PauseAsync(PauseStrategyInstanceCommand cmd, CancellationToken ct = default)
        => PostCommandAsync<StrategyOperationResult>("pause", cmd, cmd.Meta.CorrelationId, ct);

    public Task<StrategyOperationResult?> RestartAsync(RestartStrategyInstanceCommand cmd, CancellationToken ct)
        => PostCommandAsync<StrategyOperationResult>("restart", cmd, cmd.Meta.CorrelationId, ct);

    public Task<StrategyOperationResult?> StopAsync(StopStrategyInstanceCommand cmd, CancellationToken ct = default)
        => PostCommandAsync<StrategyOperationResult>("stop", cmd, cmd.Meta.CorrelationId, ct);

    public Task<StrategyOperationResult?> UnloadAsync(UnloadStrategyInstanceCommand cmd, CancellationToken ct = default)
        => PostCommandAsync<StrategyOperationResult>("unload", cmd, cmd.Meta.CorrelationId, ct);

    /// <summary>
    /// Posts the per-instance PanicStrategyInstanceCommand to the panic action; GlobalPanicAsync
    /// uses the separate global-panic action.
    /// </summary>
    public Task<StrategyOperationResult?> StopAllAsync(PanicStrategyInstanceCommand cmd, CancellationToken ct = default)
        => PostCommandAsync<StrategyOperationResult>("panic", cmd, cmd.Meta.CorrelationId, ct);

    public Task<StrategyOperationResult?> UpdateStrategyInstanceParametersAsync(UpdateStrategyInstanceParametersCommand cmd, CancellationToken ct)
    {
        var payload = new Dictionary<string, object?>
        {
            ["StrategyDefinitionId"] = cmd.StrategyDefinitionId,
            ["StrategyInstanceId"] = cmd.StrategyInstanceId,
            ["RuntimeRiskParameters"] = cmd.RuntimeRiskParameters,
            ["Parameters"] = cmd.Parameters
        };

        // The instance id is carried twice, once in the request and once as the StrategyInstanceId
        // payload entry.
        var request = new StrategyOperationRequest(cmd.StrategyInstanceId, cmd.Meta.CorrelationId, null, payload);

        return PostCommandAsync<StrategyOperationResult>("update-parameters", request, cmd.Meta.CorrelationId, ct);
    }

    /// <summary>
    /// Issues a global panic signal through the backend API.
    /// </summary>
    /// <param name="cmd">The global panic command.</param>
    /// <param name="ct">Cancellation token for the asynchronous operation.</param>
    public Task<StrategyOperationResult?> GlobalPanicAsync(PanicGlobalCommand cmd, CancellationToken ct = default)
        => PostCommandAsync<StrategyOperationResult>("global-panic", cmd, cmd.Meta.CorrelationId, ct);

    public Task<StrategyOperationResult?> AddCurrencyPricingPairAsync(AddOrModifyCurrencyPricingPairCommand cmd, CancellationToken ct = default)
    {
        // Add and modify share AddOrModifyCurrencyPricingPairCommand and an identical one-key
        // payload, so only the action name and the log text tell the two operations apart.
        var payload = new Dictionary<string, object?> { ["Pair"] = cmd.Pair };
        var request = new StrategyOperationRequest(cmd.StrategyInstanceId, cmd.Meta.CorrelationId, null, payload);

        _diag.Log("INFO", $"Dispatching administrative command to inject a new currency pricing pair leg. CorrelationId: {cmd.Meta.CorrelationId}.");
        return PostCommandAsync<StrategyOperationResult>("add-pair", request, cmd.Meta.CorrelationId, ct);
    }

    public Task<StrategyOperationResult?> ModifyCurrencyPricingPairAsync(AddOrModifyCurrencyPricingPairCommand cmd, CancellationToken ct = default)
    {
        var payload = new Dictionary<string, object?> { ["Pair"] = cmd.Pair };
        var request = new StrategyOperationRequest(cmd.StrategyInstanceId, cmd.Meta.CorrelationId, null, payload);

        _diag.Log("INFO", $"Dispatching administrative command to modify an existing currency pricing pair leg. CorrelationId: {cmd.Meta.CorrelationId}.");
        return PostCommandAsync<StrategyOperationResult>("modify-pair", request, cmd.Meta.CorrelationId, ct);
    }

    public Task<StrategyOperationResult?> DeleteCurrencyPricingPairAsync(DeleteCurrencyPricingPairCommand cmd, CancellationToken ct = default)
    {
        var payload = new Dictionary<string, object?> { ["Pair"] = cmd.Pair };
        var request = new StrategyOperationRequest(cmd.StrategyInstanceId, cmd.Meta.CorrelationId, null, payload);

        // Logged at WARN, where add and modify log at INFO; the payload has the same single Pair
        // key as theirs.
        _diag.Log("WARN", $"Dispatching administrative command to deactivate an existing currency pricing pair leg. CorrelationId: {cmd.Meta.CorrelationId}.");
        return PostCommandAsync<StrategyOperationResult>("delete-pair", request, cmd.Meta.CorrelationId, ct);
    }
    #endregion
}
