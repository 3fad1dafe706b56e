namespace CodeStage.AntiCheat.Common
{
	/// <summary>
	/// Defines struct of four bytes.
	/// </summary>
	[System.Serializable]
	public struct ACTkByte4
	{
		/// <summary>
		/// First byte.
		/// </summary>
		public byte b1;
		/// <summary>
		/// Second byte.
		/// </summary>
		public byte b2;
		/// <summary>
		/// Third byte.
		/// </summary>
		public byte b3;
		/// <summary>
		/// Fourth byte.
		/// </summary>
		public byte b4;
	}
}
