namespace Util {
	/// <summary>
	/// Something a scene advances once a frame; LevelScene and StageClearedScript keep lists of them.
	/// </summary>
	public interface Updateable {
		void Update();
	}
}
