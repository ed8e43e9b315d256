/// <summary>
/// In the order of MissilesController's switches; the value indexes the sprites and trails.
/// </summary>
public enum MissileType
{
	Slow_And_In_Straight_Line,
	Slow_And_Random_Center_Point,
	Fast_And_In_Straight_Line,
	Medium_And_Follows_Plane_A_Tiny_Bit,
	Medium_And_Deviates_Left_And_Right
}
