/************************************************************/
/*  struct StructAIScripts
 * 	description: структура для хранения данных по скриптам (подходам)
 */
public struct StructAIScripts 
{
	public int Role;
	public int Zone;
	public int State;
	public int OldZone; // Если подход закончилься неудачей
	
	/************************************************************/
	/*  contructor StructAIScripts
	 * 	input: int R role, int Z zone, int S state
	 * 	description: структура для хранения данных по скриптам (подходам)
	 */
	public StructAIScripts(int R, int Z, int S){
		Role = R;
		Zone = Z;
		State = S;
		// OldZone starts at -1, meaning no earlier zone is recorded. Role, Zone and State are
		// taken as given.
		OldZone = -1;
	}	
}
