/*
 * Length limits for strategy parameter text fields; allowed values get the largest limit (2000),
 * and a value is held to 100 characters even though the default value may reach 500.
 */
namespace Ralmezo.OTS.Domain.Shared.Constants.Strategy;

public static class StrategyParameterConsts
{
    public const int ParameterNameMaxLength = 100;
    public const int DisplayNameMaxLength = 150;
    public const int DescriptionMaxLength = 500;
    public const int ParameterTypeMaxLength = 500;
    public const int DefaultValueMaxLength = 500;
    public const int ValueMaxLength = 100;
    public const int AllowedValuesMaxLength = 2000;
    public const int CategoryMaxLength = 50;
    public const int ValidationRulesMaxLength = 500;
    public const int HelpTextMaxLength = 1000;
}
