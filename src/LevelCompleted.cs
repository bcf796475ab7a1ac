namespace QualatraLevelCompleted {

	// The level's outcome: MainControl sets it before it creates the result screen, which reads it.
	public class LevelCompleted {
		public static int stars;
		public static int score;
		public static bool success;
	}
}
