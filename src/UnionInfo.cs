using System.Collections.Generic;

/// <summary>
/// The club's loaded data; dirty asks for a reload.
/// </summary>
public class UnionInfo
{
    public List<UnionMember> members = new List<UnionMember>();
    public bool dirty;

    public void Clear()
    {
        members.Clear();
        dirty = true;
    }

    public string GetTitleWithColor(int level)
    {
        return Utility.OrangeColor("Lv." + level);
    }
}

public class UnionMember
{
    public string _id;
    public long online;
}
