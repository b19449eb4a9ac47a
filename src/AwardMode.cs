/// <summary>
/// Kind of award a Fun Mission asks for (FunMissionGame.Reset(int, AwardMode)); no mission uses
/// one yet, so it names no kinds.
/// </summary>
public enum AwardMode
{
}
