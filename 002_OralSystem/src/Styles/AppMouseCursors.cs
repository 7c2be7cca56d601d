using System.Windows.Input;

namespace OralSystem.Styles
{
	// Holds all application-specific mouse cursors.
	public class AppMouseCursors
	{
		// 移动
		public static Cursor MoveStyle = Cursors.Hand;
		// 等待
		public static Cursor IsProcessingStyle = Cursors.Wait;
    }
}
