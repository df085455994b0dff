/*
 * Drives the emission colour of one renderer's material, or of several renderers' materials,
 * through a queue of timed actions. Initialize takes per-renderer material instances, enables the
 * _EMISSION keyword and writes the base colour. Update then takes one EmissionUpdaterAction at a
 * time from the queue, advances a shared progress timer and writes lerped or fixed colours through
 * SetColorIntensityToMaterial. The switchable callbacks set the active colour to the real or dream
 * colour, and each written colour is scaled by the x (base) or y (target) part of an intensity
 * spread. OnDestroy unregisters the component and destroys the material instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmissionUpdater : MonoBehaviour, brireto.ISwitchable {

	/// <summary>
	/// Filled only when groupMaterials is true; a slot stays null where the matching entry of
	/// materialGameObjects is null.
	/// </summary>
	private Material[] m_materials;

	private Material material;
	/// <summary>
	/// Seconds elapsed in the running action, summed from Time.deltaTime; it is set back to zero
	/// when the action ends.
	/// </summary>
	private float progress;
	private bool m_initialized;

	public bool useEmissionFlow;
	public bool groupMaterials = false;

	[ShowWhenAttribute("groupMaterials",ShowWhenAttribute.Condition.Equals,false)]
	public GameObject materialGameObject;

	[ShowWhenAttribute("groupMaterials",ShowWhenAttribute.Condition.Equals,true)]
	[Tooltip("Used when groupMaterials is true")]
	public GameObject[] materialGameObjects;

	private EmissionUpdaterAction runningAction;
	private Queue<EmissionUpdaterAction> actions = new Queue<EmissionUpdaterAction>();

	public Color targetColorReal = Color.red;
	public Color targetColorDream = Color.cyan;

	/// <summary>
	/// x scales the active colour for the base state and y scales it for the target state.
	/// </summary>
	public Vector2 intensitySpread = new Vector2(0.5f, 2.5f);	// Real intensity spread

	[ShowWhenAttribute("useEmissionFlow",ShowWhenAttribute.Condition.Equals,true)]
	public Color defaultFlowColor = Color.grey;
	[ShowWhenAttribute("useEmissionFlow",ShowWhenAttribute.Condition.Equals,true)]
	public Color targetFlowColor = Color.cyan;
	[ShowWhenAttribute("useEmissionFlow",ShowWhenAttribute.Condition.Equals,true)]
	public Vector2 intensityFlowSpread = new Vector2(0.5f, 2.5f);

	/// <summary>
	/// Colour behind every _EmissionColor write; Initialize and SwitchToRealworld set it to
	/// targetColorReal, and SwitchToDreamworld sets it to targetColorDream.
	/// </summary>
	private Color m_targetColorActive = Color.cyan;
	private Color currentColor = Color.black;
	private WorldType m_worldType = WorldType.BOTH;

	class Uniforms {
		public static readonly int _EmissionColor = Shader.PropertyToID("_EmissionColor");
		public static readonly int _EmissionColorFlow = Shader.PropertyToID("_EmissionColorFlow");
	}
	
	public virtual void Awake() {	
		RegisterSwitchable ();
	}

	void Start () {
        // prevent Awake incorrect materials
        if ( !m_initialized )
            Initialize ();
	}

	/// <summary>
	/// Reading Renderer.material gives each object its own material copy, so these colour changes
	/// reach only these objects, and OnDestroy destroys the copies. With groupMaterials false,
	/// materialGameObject must have a MeshRenderer.
	/// </summary>
	public void Initialize() {
		
		m_targetColorActive = targetColorReal;

		if ( groupMaterials ) {
			m_materials = new Material[materialGameObjects.Length];
			for ( int i = 0; i < materialGameObjects.Length; i++ ) {
				if ( materialGameObjects[i] != null ) {
					m_materials[i] = materialGameObjects[i].GetComponent<Renderer>().material;
				}
			}
		}
		else {
			material = materialGameObject.GetComponent<MeshRenderer>().material;
		}
		
		if ( material ) {
			// Enable emission effects
			material.EnableKeyword ("_EMISSION");

			material.SetColor (Uniforms._EmissionColor, m_targetColorActive * intensitySpread.x);
		}
		
		if ( m_materials != null ) {
			for ( int i = 0; i < m_materials.Length; i++ ) {
				if ( m_materials[i] != null ) {
					// Enable emission effects
					m_materials[i].EnableKeyword ("_EMISSION");

					m_materials[i].SetColor (Uniforms._EmissionColor, m_targetColorActive * intensitySpread.x);
				}
			}
		}

		m_initialized = true;
	}


	// Update is called once per frame
	void Update () {
		// Nothing can be animated until Initialize has produced a material.
		if ( material == null && m_materials == null )
			return;

		// Check queue
		if ( runningAction == null && actions.Count > 0 ) {
			runningAction = actions.Dequeue();
		}

		if ( runningAction != null ) {
			progress += Time.deltaTime;
			// On the frame that progress reaches Duration the action ends without writing a
			// colour. An action with Duration zero or less, such as the default -1, ends on its
			// first frame.
			if ( progress >= runningAction.Duration ) {
				progress = 0;
				runningAction = null;
			}
			else {
				// Update colors
				switch( runningAction.Type ) {
					case EmissionUpdaterAction.ActionType.BASE_2_TARGET:
						// Example: with intensitySpread (0.5, 2.5) and progress at half of
						// Duration, the colour is the active colour times 1.5.
						currentColor = Color.Lerp( m_targetColorActive * intensitySpread.x, m_targetColorActive * intensitySpread.y, progress / runningAction.Duration );
						
						SetColorIntensityToMaterial( currentColor, Uniforms._EmissionColor );
						if ( useEmissionFlow ) {
							currentColor = Color.Lerp( defaultFlowColor * intensityFlowSpread.x, targetFlowColor * intensityFlowSpread.y, progress / runningAction.Duration );
							SetColorIntensityToMaterial( currentColor, Uniforms._EmissionColorFlow );
						}
						break;
					case EmissionUpdaterAction.ActionType.TARGET_2_BASE:
						currentColor = Color.Lerp( m_targetColorActive * intensitySpread.y, m_targetColorActive * intensitySpread.x, progress / runningAction.Duration );
						
						SetColorIntensityToMaterial( currentColor, Uniforms._EmissionColor );
						
						if ( useEmissionFlow ) {
							currentColor = Color.Lerp( targetFlowColor * intensityFlowSpread.y, defaultFlowColor * intensityFlowSpread.x, progress / runningAction.Duration );
							SetColorIntensityToMaterial( currentColor, Uniforms._EmissionColorFlow );
						}
						break;
					// Fixed-colour actions write the same colour on every frame of their Duration.
					case EmissionUpdaterAction.ActionType.TARGET_COLOR:
						currentColor = m_targetColorActive * intensitySpread.y;
						
						SetColorIntensityToMaterial( currentColor, Uniforms._EmissionColor );
						
						if ( useEmissionFlow ) {
							currentColor = targetFlowColor * intensityFlowSpread.y;
							SetColorIntensityToMaterial( currentColor, Uniforms._EmissionColorFlow );
						}
						break;
					case EmissionUpdaterAction.ActionType.BASE_COLOR:
						currentColor = m_targetColorActive * intensitySpread.x;
						SetColorIntensityToMaterial( currentColor, Uniforms._EmissionColor );
						
						if ( useEmissionFlow ) {
							currentColor = defaultFlowColor * intensityFlowSpread.x;
							SetColorIntensityToMaterial( currentColor, Uniforms._EmissionColorFlow );
						}
						break;
					// PAUSE writes nothing and only holds the queue for its Duration.
					case EmissionUpdaterAction.ActionType.PAUSE:
						break;
				}
			}
		}
	}

    void OnDestroy() 
    {
        RemoveSwitchable();
        // Destroy materials as they are instantiated on initialization
        if ( material ) {
            Destroy( material );
            material = null;
        }

        if ( m_materials != null ) {
            for ( int i = 0; i < m_materials.Length; i++ ) {
                if ( m_materials[i] != null ) {
                    Destroy( m_materials[i] );
                }
            }
            m_materials = null;
        }
    }

	public void AddAction( EmissionUpdaterAction action ) {
		actions.Enqueue(action);
	}

	public void ClearQueue() {
		actions.Clear ();
	}

	/// <summary>
	/// Writes to the group array when groupMaterials is true and to the single material otherwise;
	/// null group entries are skipped.
	/// </summary>
	private void SetColorIntensityToMaterial( Color _color, int _uniform ) {
		if ( groupMaterials ) {
			for ( int i = 0; i < m_materials.Length; i++ ) {
				if ( m_materials[i] != null ) {
					m_materials[i].SetColor( _uniform, _color );
				}
			}
		}
		else if ( material != null ) {
			material.SetColor( _uniform, _color );
		}
	}

	/// <summary>
	/// Sets the base colours at once, outside the queue; a running action overwrites them on its
	/// next frame.
	/// </summary>
	public void SetBaseColor() {
		SetColorIntensityToMaterial( m_targetColorActive * intensitySpread.x, Uniforms._EmissionColor );

		if ( useEmissionFlow ) {
			SetColorIntensityToMaterial( defaultFlowColor * intensityFlowSpread.x, Uniforms._EmissionColorFlow );
		}
	}

	public void SetTargetColor() {
		SetColorIntensityToMaterial( m_targetColorActive * intensitySpread.y, Uniforms._EmissionColor );
		
		if ( useEmissionFlow ) {
			SetColorIntensityToMaterial( targetFlowColor * intensityFlowSpread.y, Uniforms._EmissionColorFlow );
		}
	}

	/// <summary>
	/// Only changes the colour used by later writes; the materials keep their emission until the
	/// next action frame or Set call.
	/// </summary>
	public void SwitchToRealworld() {
		 m_targetColorActive = targetColorReal;
	}
	
	public void SwitchToDreamworld() {
		 m_targetColorActive = targetColorDream;
	}

    public void RegisterSwitchable() {
        // Registration is skipped when Game.Instance is absent.
        if (Game.Instance) {
            Game.Instance._AddSwitchableObject( this );
        }
    }
    public void RemoveSwitchable() {
        if (Game.Instance) {
            Game.Instance._RemoveSwitchableObject( this );
        }
    }

    /// <summary>
    /// Returns BOTH, because m_worldType keeps its initial value in this class.
    /// </summary>
    public WorldType switcher { get { return m_worldType; } }

    public bool Initialized {
        get { return m_initialized; }
    }
}
