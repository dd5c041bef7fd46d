/*
 * Gives cached access to fixed objects in the scene hierarchy under the "OSGame" root. Each
 * property runs GameObject.Find on its path the first time it is read and keeps the result.
 * Unity's overloaded null check treats a destroyed object as null, so the next read after a scene
 * change searches again. GameObject.Find only sees active objects. If a path is missing, the
 * Transform properties throw on .transform, while GameCamera and GameBG simply return null.
 */
using UnityEngine;

public class OS_SceneObject : SingleClass<OS_SceneObject> {

    Transform _GameParent;
    public Transform GameParent
    {
        get
        {
            if (_GameParent == null)
            {
                // Root of the game hierarchy. Every other path below begins with this name.
                this._GameParent = GameObject.Find("OSGame").transform;
            }
            return this._GameParent;
        }
    }

    Transform _gameSnake;
    public Transform GameSnake
    {
        get
        {
            if (_gameSnake == null)
            {
                this._gameSnake = GameObject.Find("OSGame/GameSnake").transform;
            }
            return this._gameSnake;
        }
    }

    Transform _GameMap;
    public Transform GameMap
    {
        get
        {
            if (_GameMap == null)
            {
                this._GameMap = GameObject.Find("OSGame/GameMap").transform;
            }
            return this._GameMap;
        }
    }

    Transform _GameCanvas;
    public Transform GameCanvas
    {
        get
        {
            if (_GameCanvas == null)
            {
                this._GameCanvas = GameObject.Find("OSGame/GameCanvas").transform;
            }
            return this._GameCanvas;
        }
    }

    Transform _GameWindow;
    public Transform GameWindow
    {
        get
        {
            if (_GameWindow == null)
            {
                // Nested under the canvas, so the canvas path must also exist.
                this._GameWindow = GameObject.Find("OSGame/GameCanvas/GameWindow").transform;
            }
            return this._GameWindow;
        }
    }

    GameObject _GameCamera;
    public GameObject GameCamera
    {
        get
        {
            if (_GameCamera == null)
            {
                // Returned as a GameObject rather than a Transform, so a missing camera yields
                // null instead of an exception.
                this._GameCamera = GameObject.Find("OSGame/GameCamera");
            }
            return this._GameCamera;
        }
    }

    GameObject _GameBG;
    public GameObject GameBG
    {
        get
        {
            if (_GameBG == null)
            {
                // The background is a child of the camera object.
                this._GameBG = GameObject.Find("OSGame/GameCamera/BG");
            }
            return this._GameBG;
        }
    }

    Transform _GameBattle;
    public Transform GameBattle
    {
        get
        {
            if (_GameBattle == null)
            {
                // Used as the parent of the task panel, so it must exist before that panel is
                // first shown.
                this._GameBattle = GameObject.Find("OSGame/GameCanvas/Battle").transform;
            }
            return this._GameBattle;
        }
    }

    Transform _GameEffects;
    public Transform GameEffects
    {
        get
        {
            if (_GameEffects == null)
            {
                this._GameEffects = GameObject.Find("OSGame/GameEffects").transform;
            }
            return this._GameEffects;
        }
    }

    Transform _GameProps;
    public Transform GameProps
    {
        get
        {
            if (_GameProps == null)
            {
                this._GameProps = GameObject.Find("OSGame/GameProps").transform;
            }
            return this._GameProps;
        }
    }
}
