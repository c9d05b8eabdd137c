/*
 * Labels the disc with the current album name and spins its image; Start sets the label only once,
 * so UpdateCDName must be called after any album switch.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CDButtonBehavior : MonoBehaviour {

	//能够查看到唱片图片对象
	public Transform CDImageTrans;
	//能够查看到唱片名字文字组件
	public Text CDNameText;

	void Start () {
		//唱片标注的文字为读取的唱片名字
		CDNameText.text = "音乐专辑：" + MusicManager.access.GetCurrentAlbumName();
	}
	
	void Update () {
		//唱片图片旋转
		CDImageTrans.Rotate(0, 0, -18 * Time.deltaTime);
	}
	
	//更新唱片名字的文字
	public void UpdateCDName () {
		CDNameText.text = "音乐专辑：" + MusicManager.access.GetCurrentAlbumName();
	}

}
