/// <summary>
/// Pairs a response code with the resulting MyWorm.
/// </summary>
public struct UpGradeStruct
{
	public int code; 
	public MyWorm worm;
}
