// Declarations the result and sync records name; nothing reads their members.
public class ArenaOverLineInfo
{
}

public class ZcResultTeamInfo
{
}

public interface IDriveMsg
{
}
