using System;

[Serializable]
public class ConfigFighterRecord
{
    public string name;         //캐릭터 명
    public string display_name; //캐릭터 이름으로 보여지는 스트링 
    public string skin_name;    //스킨명 
    public string image;        //유저들에게 보여지는 이미지
    public string level_data;   //각 레벨별 능력치 
    public int ai_level;        //AI 난이도
    public int unlock_price;    //강화한적없을경우
    public CurrencyType price_type;   //강화한적없을경우
    public bool ignoreOnIOS; //IOS에서 보여줄지, 말지 체크

	#region Logic Callable
    public string[] GetLevelData()
    {
        // Splits the comma-separated per-level stats. Entries are not trimmed, and a null
        // level_data throws.
        return level_data.Split(new char[] { ',' });
    }
	#endregion Logic Callable
}
