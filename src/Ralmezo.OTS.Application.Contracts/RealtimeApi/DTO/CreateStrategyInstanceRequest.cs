using Ralmezo.OTS.Application.Contracts.Strategy;

namespace Ralmezo.OTS.Application.Contracts.RealtimeApi.DTO;

/// <summary>
/// Команда создания и инициализации экземпляра стратегии.
/// Ядро разрешит имя плагина из StrategyDefinition, создаст запись StrategyInstance
/// и заполнит параметры. После обработки сервер возвращает StrategyInstanceId или ошибку.
/// </summary>
public sealed record CreateStrategyInstanceRequest(
    Guid StrategyDefinitionId,
    string PluginName,
    Guid PortfolioId,
    IReadOnlyList<StrategyParameterCreateDto> Parameters);
