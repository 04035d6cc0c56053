/*
 * Carries one dropdown option: a typed Id, a display Value and optional extra strings. Value is
 * stored as given but always read back in upper case.
 */
using System;
using System.Collections.Generic;

namespace Ralmezo.OTS.Application.Contracts.Commons;

public class DropdownDto<T>
{
    private string _value = string.Empty;

    public required T Id { get; set; }
    public string Value
    {
        get
        {
            return _value.ToUpper();
        }
        set
        {
            _value = value;
        }
    }
    public List<string> ExtraParams { get; set; } = new();

    public bool Equals(DropdownDto<T>? other)
    {
        if (other == null)
        {
            return false;
        }

        // Compares the upper-cased Value, so "usd" and "USD" match. ExtraParams plays no part in
        // equality or in the hash.
        return EqualityComparer<T>.Default.Equals(Id, other.Id)
            && string.Equals(Value, other.Value, StringComparison.Ordinal);
    }

    public override bool Equals(object? obj)
    {
        return obj is DropdownDto<T> other && Equals(other);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Id, Value);
    }
}
