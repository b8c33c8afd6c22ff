namespace GameCore
{
	public delegate void TimerCallback();

	public enum EnvType { Production, Sandbox }

	public enum Local { Local_CN, Local_TW, Local_EN, Local_JP, Local_US, Local_EU }

	// Numbers line up with the quality levels 1 to 3.
	public enum QUALITY { LOW = 1, MIDDLE = 2, HIGH = 3 }

	public enum SETSTATE { LOW = 1, MIDDLE = 2, HIGH = 3, CUSTIOM = 4 }
}
