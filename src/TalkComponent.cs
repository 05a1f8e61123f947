/*
 * Shows a speech bubble for an ally or enemy speaker. ShowTalk looks up a talk record, fills the
 * matching side's label, plays its voice and starts a coroutine that hides the whole object once
 * the sound manager reports no voice playing. Awake must run first to find the child objects and
 * labels. A new ShowTalk stops any pending hide coroutine, so an earlier one cannot hide the newer
 * line.
 */
using PELRINEX;
using PELRINEX.Libs;
using System.Collections;
using UnityEngine;

public class TalkComponent : MonoBehaviour
{
	public float lifeTime
	{
		get;
		private set;
	}

	public bool isActive
	{
		get
		{
			return base.gameObject.activeSelf;
		}
	}

	private void Awake()
	{
		this.Talk_Object_Ally = base.transform.Find("Talk_Object_Ally").gameObject;
		this.Talk_Object_Enemy = base.transform.Find("Talk_Object_Enemy").gameObject;
		this.allyTextLabel = base.transform.Find("Talk_Object_Ally/Talk_Label_TalkTextAlly").GetComponent<UILabel>();
		this.enemyTextLabel = base.transform.Find("Talk_Object_Enemy/Talk_Label_TalkTextEnemy").GetComponent<UILabel>();
	}

	public void ShowTalk(int talkId, bool isAlly)
	{
		TalkRecord talkRecord = Singleton<TalkTable>.Instance.Get(talkId);
		// An unknown id leaves the bubble and any running hide coroutine unchanged.
		if (talkRecord == null)
		{
			return;
		}
		this.Talk_Object_Ally.SetActive(isAlly);
		this.Talk_Object_Enemy.SetActive(!isAlly);
		if (isAlly)
		{
			this.allyTextLabel.text = talkRecord.Text;
		}
		else
		{
			this.enemyTextLabel.text = talkRecord.Text;
		}
		// The record's Amount value is what gets passed as the voice id.
		PELRINEXMonoSingleton<SoundManager>.Instance.PlayVoiceById(talkRecord.Amount);
		// Cancelling the previous coroutine keeps at most one hide pending per bubble.
		if (this.hideRoutine != null)
		{
			base.StopCoroutine(this.hideRoutine);
			this.hideRoutine = null;
		}
		this.hideRoutine = this.HideAfterVoice();
		base.StartCoroutine(this.hideRoutine);
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void SetParent(Transform parent, bool worldPositionStays)
	{
		base.gameObject.transform.SetParent(parent, worldPositionStays);
	}

	public void SetPosition(Vector3 position)
	{
		base.transform.position = position;
	}

	public void SetRotation(Quaternion rotation)
	{
		base.transform.rotation = rotation;
	}

	public void SetScale(Vector3 scale)
	{
		base.transform.localScale = scale;
	}

	private IEnumerator HideAfterVoice()
	{
		// The first check runs inside StartCoroutine, so if no voice is reported playing at that
		// moment the bubble hides at once; otherwise it polls once per frame.
		while (PELRINEXMonoSingleton<SoundManager>.Instance.IsVoicePlaying())
		{
			yield return null;
		}
		this.Hide();
		yield break;
	}

	private UISprite backgroundSprite;

	private UILabel textLabel;

	private GameObject Talk_Object_Ally;

	private GameObject Talk_Object_Enemy;

	private UILabel allyTextLabel;

	private UILabel enemyTextLabel;

	private IEnumerator hideRoutine;
}
