/*****************************/
/*		マネージャーの		*/
/*		インターフェイス	*/
/*****************************/
namespace TeldaDor
{
		public interface ManagerInterface
		{
				/// <summary>
				/// Single setup call that every manager implementation must provide.
				/// </summary>
				void Init();
		}
}
