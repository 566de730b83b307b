/// <summary>
/// Time-of-day and water-quality levels; water quality ranks Low 0 to High 2.
/// </summary>
public enum TimeOfDay
{
	Day,
	Night
}

public enum WaterQuality
{
	High=2,
	Medium=1,
	Low=0
}
