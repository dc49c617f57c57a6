/*
 * Serializable data holders for cinematic setup: an object to relocate with a pose object and
 * clips, a conversation with its characters and clips, and a step that lists vignette controllers.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class relocatePNJ
{
    public GameObject PNJ;
    public GameObject PosRot;
    public AnimationClip anim;
    public Animator oldAnimator;
}

[System.Serializable]
public class conversationStruct
{
    public GameObject conversation;
    public List<GameObject> PNJ;
    public List<AnimationClip> anims;
}

[System.Serializable]
public class cinematicStruct
{
    public bool show;
    public List<vignetteController> camera;
    public List<int> destroyOn;
    public List<conversationStruct> conversations;
    public bool button;
}
