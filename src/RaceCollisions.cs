/// <summary>
/// 順位と馬同士の位置関係（進路取り・詰まり・競り合い）.
/// Lanes are RaceHorse slots, 0 being the inside rail. Everything here is worked out from the
/// horses' own state, without random numbers, so the race run again with models follows the
/// pre-simulated one exactly.
/// </summary>
public class RaceCollisions
{
	/// <summary>同じ進路でこれより前の馬に近づくと詰まる（ｍ）</summary>
	private const float BLOCK_DISTANCE = RaceUtility.HORSE_BODY_SIZE;
	/// <summary>進路を変えるのに前後で空いている必要がある距離（ｍ）</summary>
	private const float LANE_CLEAR_DISTANCE = RaceUtility.HORSE_ALL_SIZE * 1.5f;
	/// <summary>スパート中にこの差以内で並ぶと競り合いになる（ｍ）</summary>
	private const float COMPETITION_DISTANCE = RaceUtility.HORSE_BODY_SIZE;
	/// <summary>一番外の進路</summary>
	private const int LANE_MAX = 11;

	private RaceHorse[] _horses;
	private int[] _ranking;
	private RaceHorse _leadingHorse;
	private RaceHorse _losingHorse;
	private int _spreadDistance;

	public RaceCollisions()
	{
	}

	/// <summary>
	/// Setting the horses also sets the ranking to their order until the first determineRank, so
	/// the commentary can read it before the start.
	/// </summary>
	public RaceHorse[] horses
	{
		get
		{
			return this._horses;
		}
		set
		{
			this._horses = value;
			this._ranking = new int[value.Length];
			for (int i = 0; i < value.Length; i++)
			{
				this._ranking[i] = i;
			}
		}
	}

	/// <summary>順位順の馬のインデックス（[0]が先頭）</summary>
	public int[] ranking
	{
		get
		{
			return this._ranking;
		}
		set
		{
			this._ranking = value;
		}
	}

	public RaceHorse leadingHorse
	{
		get
		{
			return this._leadingHorse;
		}
		set
		{
			this._leadingHorse = value;
		}
	}

	public RaceHorse losingHorse
	{
		get
		{
			return this._losingHorse;
		}
		set
		{
			this._losingHorse = value;
		}
	}

	/// <summary>ゲートの並びのまま走る距離（ｍ）。これを過ぎると進路取りが始まる</summary>
	public int spreadDistance
	{
		get
		{
			return this._spreadDistance;
		}
		set
		{
			this._spreadDistance = value;
		}
	}

	/// <summary>順位順に、その馬が競り合っているか</summary>
	public bool[] Seriai
	{
		get
		{
			bool[] seriai = new bool[this._ranking.Length];
			for (int i = 0; i < seriai.Length; i++)
			{
				seriai[i] = this._horses[this._ranking[i]].isCompetitionUI;
			}
			return seriai;
		}
	}

	/// <summary>
	/// 走った距離の順に並べて、各馬のrank（1から）と先頭・最後方の馬を更新する.
	/// Equal distances keep the lower index first, so every horse gets its own rank.
	/// </summary>
	public int[] determineRank()
	{
		int[] order = new int[this._horses.Length];
		for (int i = 0; i < order.Length; i++)
		{
			int index = i;
			int j = i - 1;
			while (j >= 0 && this._horses[order[j]].distanceTravelled < this._horses[index].distanceTravelled)
			{
				order[j + 1] = order[j];
				j--;
			}
			order[j + 1] = index;
		}
		for (int i = 0; i < order.Length; i++)
		{
			this._horses[order[i]].rank = i + 1;
		}
		this._leadingHorse = this._horses[order[0]];
		this._losingHorse = this._horses[order[order.Length - 1]];
		return order;
	}

	/// <summary>
	/// 1頭分の進路取りと競り合いの判定（移動の前に呼ぶ）.
	/// A horse closing on one ahead in its lane moves out a lane when that lane is clear, or else
	/// is held to the speed of the horse ahead. With nothing ahead it edges back toward the rail.
	/// Lanes change only once the previous change is finished.
	/// </summary>
	public void detectCollisionRange(RaceHorse horse)
	{
		horse.tempSlowDownSpeed = -1;
		if (!horse.didFinish && horse.distanceTravelled >= this._spreadDistance)
		{
			RaceHorse front = this.findFrontHorse(horse);
			bool settled = (horse.slot == horse.currentSlot);
			if (front != null && horse.speed > front.speed)
			{
				if (settled && horse.slot < LANE_MAX && this.isLaneClear(horse, horse.slot + 1))
				{
					// 外に持ち出す
					horse.slot = horse.slot + 1;
				}
				else
				{
					// 前が詰まる
					horse.tempSlowDownSpeed = front.speed;
				}
			}
			else if (front == null && settled && horse.slot > 0 && this.isLaneClear(horse, horse.slot - 1))
			{
				// 内に寄せる
				horse.slot = horse.slot - 1;
			}
		}

		// 競り合い
		bool competition = false;
		if (horse.isSpurting && !horse.didFinish)
		{
			foreach (RaceHorse other in this._horses)
			{
				if (other != horse && other.isSpurting && !other.didFinish
					&& System.Math.Abs(other.distanceTravelled - horse.distanceTravelled) < COMPETITION_DISTANCE)
				{
					competition = true;
					break;
				}
			}
		}
		horse.hasExtraEffort = competition;
		horse.hasExtraEffortUI = competition;
	}

	/// <summary>同じ進路ですぐ前にいる馬（いなければnull）</summary>
	private RaceHorse findFrontHorse(RaceHorse horse)
	{
		RaceHorse front = null;
		foreach (RaceHorse other in this._horses)
		{
			if (other == horse || other.didFinish || !this.isInLane(other, horse.currentSlot))
			{
				continue;
			}
			float gap = other.distanceTravelled - horse.distanceTravelled;
			if (gap > 0 && gap < BLOCK_DISTANCE && (front == null || other.distanceTravelled < front.distanceTravelled))
			{
				front = other;
			}
		}
		return front;
	}

	/// <summary>その進路の前後に他の馬がいないか</summary>
	private bool isLaneClear(RaceHorse horse, int lane)
	{
		foreach (RaceHorse other in this._horses)
		{
			if (other != horse && !other.didFinish && this.isInLane(other, lane)
				&& System.Math.Abs(other.distanceTravelled - horse.distanceTravelled) < LANE_CLEAR_DISTANCE)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>進路を移っている途中の馬は、元と先の両方の進路にいるものとする</summary>
	private bool isInLane(RaceHorse horse, int lane)
	{
		return horse.currentSlot == lane || horse.slot == lane;
	}
}
