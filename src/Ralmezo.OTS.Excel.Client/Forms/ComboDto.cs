namespace Ralmezo.OTS.Excel.Client.Forms;

/// <summary>
/// An item of a ComboBox: entities carry their Guid in Value, enum members their number in Id.
/// </summary>
public sealed class ComboDto
{
    public ComboDto(Guid value, string name)
    {
        Value = value;
        Name = name;
    }

    public ComboDto(int id, string name)
    {
        Id = id;
        Name = name;
    }

    public string Name { get; }

    public Guid Value { get; }

    public int Id { get; }

    public override string ToString() => Name;
}
