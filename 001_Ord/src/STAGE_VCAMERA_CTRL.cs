/// <summary>
/// Control states for the stage virtual camera; NON is the zero value.
/// </summary>
public enum STAGE_VCAMERA_CTRL
{
	NON,
	CHECK,
	FREE,
	SCALE,
	PLAY_SEL,
}
