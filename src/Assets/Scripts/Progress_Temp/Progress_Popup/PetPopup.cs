/*
 * Shows a pet's name, description and the level-scaled values of its active and passive skills,
 * and opens a rotatable model of the pet. SetPet fills the labels from pet and skill data and
 * opens the model. Start hooks drag rotation to that model and registers a close callback that
 * closes it again.
 */
using UnityEngine;

public class PetPopup : ProgressOneButtonPopup {
    public UILabel activeTextLabel;
    public UILabel activeDescLabel;

    public UILabel passiveTextLabel;
    public UILabel passiveDescLabel;

    public ProgressDragging dragging;
    public UILabel labelText_Passive;
    public UILabel labelText_Active;

    // Use this for initialization
    void Start()
    {
        // Drags rotate whichever model GetPetModel returns, which is the one SetPet opens.
        dragging.Set(ProgressPetModelInfoManager.instance.GetPetModel().transform, 10, 1);

        labelText_Passive.text = ProgressStringSet.instance.GetString(157);
        labelText_Active.text = ProgressStringSet.instance.GetString(156);

        SetClose();
    }

    private void SetClose() {
        this.onClosedCallback += this.CloseThisPopup;
    }

    private void CloseThisPopup() {
        ProgressPetModelInfoManager.instance.ClosePet();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPet(int index, int _level) {
        xmlProgressPetData pet = ProgressGlobalData.instance.FindPetData(index);
        // An unknown index leaves the popup unchanged and opens no model.
        if (null != pet) {
            titleLabel.text = pet.name;
            descLabel.text = pet.desc;

            xmlProgressPetSkillData passive = ProgressGlobalData.instance.FindPetSkill(pet.passive_type);
            xmlProgressPetSkillData active = ProgressGlobalData.instance.FindPetSkill(pet.active_type);
            // Skill values grow linearly with level as main_value + (level - 1) *
            // value_curve_main; for example, 10 with a curve of 2 at level 3 gives 14. Levels of 1
            // or below use main_value alone.
            double active_curveValue = active.main_value;
            if (_level > 1)
                    active_curveValue += ((_level - 1) * active.value_curve_main);
            activeTextLabel.text = active.name + " Lv." + _level;
            activeDescLabel.text = string.Format(active.desc, active.activatedtime, active_curveValue);

            double passive_curveValue = passive.main_value;
            if (_level > 1)
                passive_curveValue += ((_level - 1) * passive.value_curve_main);
            passiveTextLabel.text = passive.name + " Lv." + _level;
            // Passive descriptions get 0 in the first format slot, where active ones get
            // activatedtime.
            passiveDescLabel.text = string.Format(passive.desc, 0, passive_curveValue);

            // 1000 / 1000f evaluates to 1.0.
            ProgressPetModelInfoManager.instance.OpenPet(pet.index, 1000 / 1000f, 0f);
        }
    }

    public void OnClickShare() {
        ProgressManager.instance.ShareScreenShot(false);
    }
}
