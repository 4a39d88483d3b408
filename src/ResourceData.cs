using System;

/// <summary>
/// Amounts of food, stone and wood: the stock, a worker's load, a target's rates or a cost.
/// </summary>
[Serializable]
public class ResourceData {

	public int food;
	public int stone;
	public int wood;

	public int Total() {
		return food + stone + wood;
	}

	public bool Empty() {
		return food == 0 && stone == 0 && wood == 0;
	}

	/// <summary>
	/// Both operators return a new value and leave their operands as they are.
	/// </summary>
	public static ResourceData operator +(ResourceData a, ResourceData b) {
		return new ResourceData { food = a.food + b.food, stone = a.stone + b.stone, wood = a.wood + b.wood };
	}

	public static ResourceData operator -(ResourceData a, ResourceData b) {
		return new ResourceData { food = a.food - b.food, stone = a.stone - b.stone, wood = a.wood - b.wood };
	}
}
