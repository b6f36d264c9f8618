/*
 * Serializable record of a fairy skin's id, buff type, effect value and price; ToString writes
 * them as labelled lines.
 */
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class FairySkin {
	public ObscuredInt Id;
	public TailorList.TailorType Type;
	public ObscuredFloat Value;
	public ObscuredInt Price;

	public override string ToString () {
		string tmp = string.Empty;
		tmp += "Id: " + Id;
		tmp += "\nType: " + Type;
		tmp += "\nEffect value: " + Value;
		tmp += "\nMarket's price: " + Price;
		tmp += "\n";
		return tmp;
	}
}
