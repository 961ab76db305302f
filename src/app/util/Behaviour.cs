using briteren.framework.util;

namespace app.util{

	//アプリのMonoBehavior基底クラス
	public class Behaviour : CoroutineBehaviour {
	}

}
