/*
 * Drives one floor piece. Init collects the Animators on its direct children and colors every
 * safe- or danger-tagged MeshRenderer in its hierarchy from the model's palette. PlayAnimator
 * later disables their colliders, plays the falling animation and destroys the piece after a short
 * delay, notifying the model as it goes. Init must run first, since PlayAnimator and DestroySelf
 * use the model it stores.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorAnimator : MonoBehaviour {
    private int colorIndex;

    private DataModel model;

    private List<Animator> animators = new List<Animator>();

    private List<MeshRenderer> safeRenders = new List<MeshRenderer>();

    private List<MeshRenderer> dangerRenders = new List<MeshRenderer>();

    private void Start() {

    }

    private void Update() {

    }

    public void Init(int color) {
        model = SingleInstance<DataModel>.Instance;

        // Only direct children are searched for Animators; deeper ones are not animated.
        for (int i = 0; i < transform.childCount; i++) {
            Animator an = transform.GetChild(i).GetComponent<Animator>();
            if (an != null) {
                animators.Add(an);
            }
        }
        this.colorIndex = color;
        FindAllMeshRender(transform);
    }

    public void PlayAnimator(bool changeColor = false) {

        foreach (var render in safeRenders) {
            // Every tagged renderer is expected to carry a MeshCollider; turning them off stops
            // the falling piece from colliding again.
            render.gameObject.GetComponent<MeshCollider>().enabled = false;
        }
        foreach (var render in dangerRenders) {
            render.gameObject.GetComponent<MeshCollider>().enabled = false;
        }
        foreach (var animator in animators) {
            animator.speed = 1.2f;
            if (model.haveAccelerateBuff || changeColor) {
                animator.speed = 2.5f;
            }
            animator.Play("falling");
        }

        // Boosted or color-changed floors play at speed 2.5 and are removed after 0.3 s; otherwise
        // speed 1.2 and 0.6 s.
        if (model.haveAccelerateBuff || changeColor) {
            Invoke("DestroySelf", 0.3f);
        } else {
            Invoke("DestroySelf", 0.6f);
        }

        if (changeColor) {
            foreach (var render in safeRenders) {
                render.materials[0].color = Helper.ColorToOne(255, 36, 00);
            }
            foreach (var render in dangerRenders) {
                render.materials[0].color = Helper.ColorToOne(255, 36, 00);
            }
            SingleInstance<SoundManager>.Instance.Play(Define.ACCELERATE_BREAK_SOUND);
        }

        Transform luobo = transform.Find(Define.RADISH);
        if (luobo != null) {
            Destroy(luobo.gameObject);
        }

    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the timer; afterScoreAniDelegate must
    /// be assigned by then.
    /// </summary>
    private void DestroySelf() {
        model.afterScoreAniDelegate();
        Destroy(gameObject);
    }


    private void FindAllMeshRender(Transform trans) {
        // Leaves return at once. A node's own renderer is never classified, only its children's,
        // so the root is skipped and each descendant is handled once, by its parent.
        if (trans.childCount == 0) return;
        MeshRenderer mr = trans.GetComponent<MeshRenderer>();
        for (int i = 0; i < trans.childCount; i++) {
            mr = trans.GetChild(i).GetComponent<MeshRenderer>();
            if (mr != null) {
                switch (trans.GetChild(i).tag) {
                    case Define.TAG_SAFE:
                        safeRenders.Add(mr);
                        mr.materials[0].color = model.safeColors[colorIndex];
                        break;
                    case Define.TAG_DANGER:
                        dangerRenders.Add(mr);
                        mr.materials[0].color = model.dangerColors[colorIndex];
                        break;
                    case Define.TAG_BOTTOM:
                        break;
                }
            }
            FindAllMeshRender(trans.GetChild(i));
        }
    }

}
