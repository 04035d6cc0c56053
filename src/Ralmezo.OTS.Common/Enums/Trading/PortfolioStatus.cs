namespace Ralmezo.OTS.Common.Enums.Trading;

public enum PortfolioStatus
{
    /// <summary>
    /// Empty is 0. Active is 1 and Archived is 5 by position.
    /// </summary>
    Empty,
    Active,       // Pode negociar
    Liquidation,  // Só pode fechar posições (Stop Out)
    Suspended,    // Bloqueado por compliance
    Inactive,     // Desligado temporariamente
    Archived      // Conta encerrada
}
