/*
 * String encrypt and decrypt pair, registered through ABP as a transient dependency.
 */
using Volo.Abp.DependencyInjection;

namespace Ralmezo.OTS.Application.Contracts.Trading;

public interface IEncryptionService : ITransientDependency
{
    string Encrypt(string value);
    string Decrypt(string value);
}
