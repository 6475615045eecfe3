namespace PWD
{
	/// <summary>
	/// How fuse levels scale a value; FuseSettings keeps the kind as an int.
	/// </summary>
	public enum MathOperationKinds
	{
		None = 0,
		Multiplication = 1
	}
}
