public class IntervalSystem {
	public float Elapse { get; set; }
	float interval;

	public IntervalSystem(float elapse, float interval) {
		Elapse = elapse;
		this.interval = interval;
	}

	/// <summary>
	/// True once every interval, when the added time reaches it; the count then starts again.
	/// </summary>
	public bool Increment(float dt) {
		Elapse += dt;
		if (Elapse >= interval) {
			Elapse = 0;
			return true;
		}
		return false;
	}
}
