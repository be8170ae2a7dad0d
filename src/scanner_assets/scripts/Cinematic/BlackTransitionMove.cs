/*
 * Moves this object vertically in two timed phases, starting at v3StartPos, each time
 * CutThroughBlack is called. The speed index picks entries from three parallel arrays that set how
 * long each phase lasts and how fast it moves. When phase one times out in Update, every
 * registered listener is sent "CutThroughBlackDone", and phase two continues upward from where the
 * object stopped. StartSecondPhase can also jump straight to phase two, but it does not notify
 * listeners. An object named "GUI" is found on the first cut and is sent StopTimer at the start
 * and StartTimer when phase two begins.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlackTransitionMove : MonoBehaviour
{
	public Vector3 v3StartPos = Vector3.zero;
	public bool bUseLocalPos = true;
	private bool _bLerping = false;
	private int _iSpeed = 1;
	private float _fLerpStartTime = -1.0f;
	
	private List<GameObject> _goListeners = new List<GameObject>();
	private int _iDirMod = 1;
	/// <summary>
	/// All three arrays are indexed by _iSpeed, so they must be the same length and the speed
	/// passed in must be a valid index (0 to 2 with these defaults). For example, speed 0 moves
	/// phase one 0.65 × 12 = 7.8 units over 0.65 s.
	/// </summary>
	public float[] fLerpDuration = {0.65f, 0.45f, 0.325f};
	public float[] fSecondLerpDuration = {1.3f, 0.9f, 0.65f};
	public float[] fVertVel = {12.0f, 18.0f, 25.0f};
	private bool _bFirstPhaseDone = false;
	private Vector3 _v3CurrRelTargetOffset = Vector3.zero;
	private Vector3 _v3CurrInterpStartPos = Vector3.zero;
	
	public void CutThroughBlack(int iInpSpeed)
	{
		// A new cut is ignored while phase one is running; once idle or in phase two, it restarts
		// from v3StartPos.
		if(_bLerping && !_bFirstPhaseDone)
		{
			return;
		}
		
		_bLerping = true;
		_bFirstPhaseDone = false;
		_iSpeed = iInpSpeed;
		
		_fLerpStartTime = Time.timeSinceLevelLoad;
		_iDirMod = 1;
		
		if(bUseLocalPos)
		{
			transform.localPosition = v3StartPos;
		}
		else
		{
        	transform.position = v3StartPos; 
		}
		
        _v3CurrInterpStartPos = v3StartPos;
        // The offset is relative: Update adds a lerped fraction of it to _v3CurrInterpStartPos.
        _v3CurrRelTargetOffset = Vector3.up * _iDirMod * fLerpDuration[_iSpeed] * fVertVel[_iSpeed];
		
		if(_goUI == null)
		{
			_goUI = GameObject.Find("GUI");
		}
		if(_goUI != null)
		{
			_goUI.SendMessage("StopTimer");
		}
	}
	
	public void StartSecondPhase()
	{
		_bFirstPhaseDone = true;
		_fLerpStartTime = Time.timeSinceLevelLoad;
		
        // This is phase one's full end offset, so the object snaps to where phase one would have
        // ended even if it is called early.
        Vector3 v3TempFirstPhaseOffset = Vector3.up * _iDirMod * fLerpDuration[_iSpeed] * fVertVel[_iSpeed];
        if( bUseLocalPos )
        {
            transform.localPosition = v3StartPos + v3TempFirstPhaseOffset;
        }
        else
        {
            transform.position = v3StartPos + v3TempFirstPhaseOffset;
        }
        _v3CurrInterpStartPos = v3StartPos + v3TempFirstPhaseOffset;
        _v3CurrRelTargetOffset = Vector3.up * _iDirMod * fSecondLerpDuration[_iSpeed] * fVertVel[_iSpeed];
        
		if(_goUI != null)
		{
			_goUI.SendMessage("StartTimer");
		}
	}
	
	public void InterpInverted()
	{
		// Negating the remaining offset mirrors the current lerped position about the phase start
		// point on the next Update. _iDirMod carries the flip into phase two's offset, and
		// CutThroughBlack resets it to 1.
		_iDirMod *= -1;
        _v3CurrRelTargetOffset *= -1.0f;
	}
	
    void LerpDone()
    {
   		foreach(GameObject goInst in _goListeners)
		{
			goInst.SendMessage("CutThroughBlackDone");
		}	
        // Update overwrites both values right after this call, so LerpDone must run before the
        // phase two offset and start are set.
        _v3CurrRelTargetOffset = Vector3.zero;
        _v3CurrInterpStartPos = Vector3.zero;	
    }
    
	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(_bLerping)
		{
            float fTimeElapsed = Time.timeSinceLevelLoad - _fLerpStartTime;
            // Each phase has its own duration, chosen by the phase flag.
            float fDuration = _bFirstPhaseDone ? fSecondLerpDuration[_iSpeed] : fLerpDuration[_iSpeed] ;
			// When elapsed equals the duration, t is exactly 1. Mathf.Min keeps t from going past
			// 1.
			if( fTimeElapsed <= fDuration )
			{
				if(bUseLocalPos)
				{
					transform.localPosition = _v3CurrInterpStartPos + Vector3.Lerp( Vector3.zero, _v3CurrRelTargetOffset, Mathf.Min( fTimeElapsed / fDuration , 1.0f ) );
				}
				else
				{
					transform.position = _v3CurrInterpStartPos + Vector3.Lerp( Vector3.zero, _v3CurrRelTargetOffset, Mathf.Min( fTimeElapsed / fDuration , 1.0f ) );
				}
			}
			else
			{
				// Phase two starts from the last lerped position, which can fall short of the
				// exact phase one endpoint. The start time is reset before listeners are notified.
				if(!_bFirstPhaseDone)
				{
					_bFirstPhaseDone = true;
					_fLerpStartTime = Time.timeSinceLevelLoad;
					LerpDone();
                    _v3CurrRelTargetOffset = Vector3.up * _iDirMod * fSecondLerpDuration[_iSpeed] * fVertVel[_iSpeed];
                    if(bUseLocalPos)
                    	_v3CurrInterpStartPos = transform.localPosition;
                    else
                    	_v3CurrInterpStartPos = transform.position;
                    if(_goUI != null)
					{
						_goUI.SendMessage("StartTimer");
					}
				}
				else if(_bFirstPhaseDone)
				{
					// The object stays at its last lerped position, which may fall short of the
					// full phase two offset.
					_bLerping = false;
				}
			}
		}
	}
	
	public void RegisterListener( GameObject goInst )
	{
		// Null and duplicate registrations are ignored.
		if(goInst != null && !_goListeners.Contains(goInst))
		{
			_goListeners.Add(goInst);
		}
	}
	
	public void RemoveListener( GameObject goInst )
	{
		if(goInst != null && _goListeners.Contains(goInst))
		{
			_goListeners.Remove(goInst);
		}		
	}
	private GameObject _goUI = null;
}
