/*
 * Enumerates performance window kinds, with Unknown as the default zero value.
 */
namespace Ralmezo.OTS.Domain.Entities.Monitoring;

public enum PerformanceWindowType { Unknown, Rolling, Session, Daily }
