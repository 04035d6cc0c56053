/*
 * Lists the kinds of audited actions. No member has an explicit value, so Create is 0 and the
 * default, and each later member is one higher, so inserting a member shifts every later value.
 */
namespace Ralmezo.OTS.Common.Enums.Auditing;

/// <summary>
/// Represents the action being audited
/// </summary>
public enum AuditAction
{
    Create,
    Update,
    Delete,
    SoftDelete,
    Restore,
    Activate,
    Deactivate,
    StatusChange,
    BulkUpdate,
    BulkDelete,
    Export,
    Import,
    Query,
    Lock,
    Unlock,
    Suspend,
    Resume,
    PermissionChange,
    ConfigurationChange,
    DataCorrection,
    Merge,
    Split,
    Archive,
    Replicate,
    Synchronize
}
