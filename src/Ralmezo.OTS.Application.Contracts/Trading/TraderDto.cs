/*
 * An empty data contract: the class declares no members and carries no data.
 */
namespace Ralmezo.OTS.Application.Contracts.Trading;

public class TraderDto
{
}
