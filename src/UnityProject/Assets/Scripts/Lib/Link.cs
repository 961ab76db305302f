/*
 * Collects link requests, each a psid string and a ppid number, in a list and hands back the
 * newest one. lastRequest returns null when nothing is queued, and by default it empties the whole
 * list, so earlier requests are discarded along with the one returned. isLinked is decided from
 * the account type in DataInterface, not from the queue or status.
 */
using System.Collections.Generic;
using app.data;

public class Link
{
    public enum Status
    {
        Unkown,
        //! 認証トークンの展開リクエスト済み
        Requested,
        //! 認証トークンのダウンロード(trueに)
        //! 引継ぎ後にここになるのでRequestedからConfirmをスキップしてるかも
        Confirm,
        //! ユーザ情報の引き継ぎ中(PadIdをセットするまで)
        Linking,
    };

    public Status status;


    public class Request
    {
        public Request(string psid, int ppid)
        {
            _psid = psid;
            _ppid = ppid;
        }

        public string _psid;

        public int _ppid;
    };

    public List<Request> _requests;

    //! 指定するとリクエストのキューからリクエストを抜き出す clearを指定するとなくなるぜ
    public Request lastRequest(bool clear = true)
    {
        if (isRequested)
        {
            // The newest entry wins: after requests R1 then R2 this returns R2 and, with clear
            // set, drops both.
            Request last = _requests[_requests.Count - 1];
            if (clear)
            {
                _requests.Clear();
            }
            return last;
        }
        return null;
    }

    public bool isRequested
    {
        get
        {
            return !(_requests.Count == 0);
        }
    }

    public Link()
    {
        _requests = new List<Request>();
    }

    //! パズドラ連動中コンディション
    public bool isLinked
    {
        get
        {
            return DataInterface.account.type == Account.Type.Pad; //!< 暫定的処置
        }
    }

    //! 連動リクエストをとりまとめて
    //! @param psid string 
    //! @param ppid int 
    public void addRequest(string psid, int ppid)
    {
        UnityEngine.Debug.Log("連動リクエストパラメータ");
        // The psid itself is never logged, only whether it is empty.
        UnityEngine.Debug.Log("psid: " + (string.IsNullOrEmpty(psid) ? "(empty)" : "(set)"));
        UnityEngine.Debug.Log("ppid: " + ppid);
        _requests.Add(new Request(psid, ppid));
        UnityEngine.Debug.Log("リクエストを受付けました");
    }
}
