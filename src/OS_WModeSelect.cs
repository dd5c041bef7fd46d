/*
 * Mode picker: each child of Content becomes a button that dispatches EnterRoom with its child
 * index as the mode. The same press then creates or fetches the hall window, keeps it hidden, and
 * closes the picker.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_WModeSelect : GameWindow {

    public override void init() {
        Transform contentTm = transform.Find("Content");
        for (int i = 0; i < contentTm.childCount; i++)  //初始化Content容器
        {
            // Copying i into a local gives each lambda its own value; capturing the for variable
            // directly would make every button send the final loop count.
            int mode = i;
            Button btn = contentTm.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener( ()=> {
                btnCallBack_Mode(mode);
            });
        }
        Button btn_close = transform.Find("CloseBtn").GetComponent<Button>();
        btn_close.onClick.AddListener(btnCallBack_Close);
    }

    public void showView() {
        this.gameObject.SetActive(true);
    }

    private void btnCallBack_Mode(int mode) {
        SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.EnterRoom, mode);

        SingleClass<OS_WindowManager>.Manage.createWindow<OS_WHall>(WindowID.Hall, (obj) => {
            // The hall is kept hidden because play starts at once in the chosen mode.
            obj.gameObject.SetActive(false);
        });
        this.gameObject.SetActive(false);
    }

    private void btnCallBack_Close() {
        this.gameObject.SetActive(false);
    }

}
