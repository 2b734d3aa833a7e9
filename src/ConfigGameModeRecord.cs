using System;

[Serializable]
public class ConfigGameModeRecord
{
    public int id;          //아이디         
    public string name;     // 이름 
    public int reward;      // 리워드 숫자
    public int limit_time;  // 제한시간
    public string trainer_img; //트레이너 이미지 
    public string rule;     //게임 룰 
    public int difficult;   //난이도 0:초보 , 1:도전

	#region Logic Callable
    public GameDifficult GetGameDifficult()
    {
        // A plain cast, so a value outside the enum passes through without error.
        return (GameDifficult)difficult;
    }
	#endregion Logic Callable
}
