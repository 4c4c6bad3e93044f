/*
 * Runs the on-screen active skill button for the current character. Start reads the character ID
 * from UserData to pick a starting use count and whether uses are limited. It also sets the
 * released sprite and the count display, and hooks OnClickButton to the button. Once a
 * PlayerController exists, Update recomputes each frame whether the button may be pressed, from
 * stage clear or failure, the player's state, the remaining uses and checks tied to the
 * controller's ID. A click runs InvokeSkill, which performs the character's action, records the
 * use in UserData and raises the static SkillInvoked event, then spends one use when uses are
 * limited.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ActiveSkillController : MonoBehaviour
{
    [SerializeField]
    private GameObject baseImage = null;

    [SerializeField]
    private Button button = null;

    [SerializeField]
    private Image buttonImage = null;

    /// <summary>
    /// Read in pairs by character Index: element Index*2 is the released sprite and Index*2+1 the
    /// pressed one, so Index 1 uses elements 2 and 3.
    /// </summary>
    [SerializeField]
    private Sprite[] buttonSprites = new Sprite[6];

    [SerializeField]
    private NumberSpriteController countSpriteController = null;

    /// <summary>スキル使用回数</summary>
    private int skillCount = 0;

    /// <summary>
    /// True only for Character_01 and Character_02; when false, clicks never lower skillCount.
    /// </summary>
    private bool isSkillLimit = false;

    /// <summary>キャラクター種類</summary>
    private int characterIndex = 0;

    /// <summary>手裏剣オブジェクト</summary>
    private GameObject shurikenObject = null;

    /// <summary>スキルが呼び出された時に呼び出すイベント</summary>
    public static event EventHandler SkillInvoked;

    /// <summary>Start</summary>
    private void Start()
    {

        // Character_01 starts with 4 uses and Character_02 with 3. Character_03 and any other ID
        // keep skillCount 0 with isSkillLimit false, and Character_03 also hides the base image
        // and the count display.
        switch (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter.CharacterID)
        {

            case "Character_01":

                skillCount = 4;
                isSkillLimit = true;
                break;

            case "Character_02":

                skillCount = 3;
                isSkillLimit = true;
                break;

            case "Character_03":

                baseImage.SetActive(false);
                countSpriteController.gameObject.SetActive(false);
                break;
        }

        //UserDataよりキャラクター種類を取得する
        characterIndex = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter.Index;
        //ボタンの画像を設定する
        buttonImage.sprite = buttonSprites[(characterIndex * 2)];

        countSpriteController.NowValue = skillCount;

        //ボタンが押された時の追加するイベントを設定
        button.onClick.AddListener(OnClickButton);

        // Loads the prefab named Shuriken from a Resources folder once; InvokeSkill instantiates
        // it only for Character_01.
        shurikenObject = (GameObject)Resources.Load("Shuriken");
    }

    /// <summary>OnDestroy</summary>
    private void OnDestroy()
    {

        //追加したイベントを削除
        button.onClick.RemoveAllListeners();
    }

    /// <summary>Update</summary>
    private void Update()
    {

        //まだ取得出来ていないなら処理を行わない
        if (SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController == null)
        {

            // Until PlayerManager has a PlayerController, the button keeps whatever interactable
            // value it already had.
            return;
        }

        // The checks run in order and only ever turn isEnabled off: a cleared or failed stage,
        // then a player state other than Walk or Idle, then no uses left.
        bool isEnabled = true;

        //クリアか判定
        if (SingletonMonoBehaviour<StageManager>.Instance.IsStageClear ||
            SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed)
        {

            isEnabled = false;
        }
        //通常か往復かのチェック
        //通常と往復以外なら
        else if (SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.State != CharacterBaseController.Status.Walk &&
                 SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.State != CharacterBaseController.Status.Idle)
        {

            isEnabled = false;
        }
        else
        {

            //使用回数が無いかのチェック
            if (skillCount <= 0 && SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.ID != 2)
            {

                // A controller with ID 2 skips the use check, so with skillCount at 0 it can still
                // be enabled.
                isEnabled = false;
            }
        }

        // These ID checks run even after the earlier ones, but they can only disable: ID 1 while
        // IsCheckEquipSkillBarrier reports true, ID 2 once SkillRobotCount reaches 5.
        if (SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.ID == 1)
        {

            if (SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.IsCheckEquipSkillBarrier())
            {

                isEnabled = false;
            }
        }
        else if (SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.ID == 2)
        {

            if (SingletonMonoBehaviour<PlayerManager>.Instance.SkillRobotCount >= 5)
            {

                isEnabled = false;
            }
        }

        //有効かのチェック
        if (button.interactable != isEnabled)
        {

            button.interactable = isEnabled;
        }
    }

    /// <summary>スキルを呼び出すメソッド</summary>
    private void InvokeSkill()
    {
        // The character ID picks the action; Character_03 has none here but still records a use
        // and raises SkillInvoked below.
        switch (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter.CharacterID)
        {

            case "Character_01":

                //手裏剣生成
                GameObject shurikenObj = Instantiate(shurikenObject);
                // Passing false keeps the local transform values, so the position set below is in
                // BlockCanvas space.
                shurikenObj.transform.SetParent(SingletonMonoBehaviour<StageManager>.Instance.BlockCanvas, false);

                float playerPositionX = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.transform.localPosition.x;
                // The shuriken spawns one cell ahead of the player on the facing side and 38
                // units above.
                float diff = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.Direction == CharacterBaseController.Dir.Right ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
                float playerPositionY = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.transform.localPosition.y;
                float diffY = 38.0f;
                shurikenObj.transform.localPosition = new Vector3(playerPositionX + diff, playerPositionY + diffY);

                ShurikenController shuriken = shurikenObj.GetComponent<ShurikenController>();
                // The shuriken copies the player's facing, mapped between the two Dir enums, and
                // the player's grid position.
                shuriken.Direction = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.Direction == CharacterBaseController.Dir.Right ? ShurikenController.Dir.Right : ShurikenController.Dir.Left;
                shuriken.GridPosition = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.GridPosition;
                break;

            case "Character_02":

                //障壁を装備する
                SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.EquipmentBarrier(true);
                break;

            case "Character_03":
                break;
        }


        //スキルの使用回数を追加する
        SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SkillUsage();

        // The sender is null because the event is static and no instance is passed.
        if (SkillInvoked != null)
        {

            SkillInvoked(null, EventArgs.Empty);
        }
    }

    /// <summary>ボタンを押した時のメソッド</summary>
    private void OnClickButton()
    {

        //スキルを呼び出す
        InvokeSkill();

        // Uses are spent after the skill runs. Example: Character_02 starts at 3; its third click
        // leaves 0, updates the display and disables the button at once rather than on the next
        // Update.
        if (isSkillLimit)
        {

            //使用回数をマイナスをする
            skillCount--;

            countSpriteController.NowValue = skillCount;

            if (skillCount <= 0)
            {

                //使用回数が無くなったのでボタンを無効にする
                button.interactable = false;
            }
        }
    }

    /// <summary>ボタンを押した時のイベント</summary>
    public void OnPointerDownButton()
    {

        // The pressed sprite, element Index*2+1, is shown only while the button is interactable;
        // OnPointerUpButton likewise restores element Index*2 only then.
        if (!button.interactable)
        {

            return;
        }

        //ボタンの画像を設定する
        buttonImage.sprite = buttonSprites[(characterIndex * 2) + 1];
    }

    /// <summary>ボタンを離した時のイベント</summary>
    public void OnPointerUpButton()
    {

        if (!button.interactable)
        {

            return;
        }

        //ボタンの画像を設定する
        buttonImage.sprite = buttonSprites[(characterIndex * 2)];
    }
}
