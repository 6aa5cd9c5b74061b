/*
 * Shows a texture with a specular sweep that repeats on a cycle. It draws into a child UITexture,
 * created in Awake unless one is serialized, with either the shared useMaterial or a per-instance
 * copy built on the "Custom/Specular Effect 2d" shader. A StateMachine alternates two states: the
 * effect state runs a TimeKeeper for effectTime seconds and writes its period into _AdvanceTime
 * each frame, and the wait state waits interval seconds before starting again. The per-frame value
 * goes to the material found on the panel draw call that matches the texture's material.
 */
using System;
using UnityEngine;

// テクスチャの反射エフェクト.
public class UITextureSpecularEffect : MonoBehaviour 
{
	private const string SHADER_NAME = "Custom/Specular Effect 2d";

	[SerializeField]
	private bool useSharedMaterial = true;          // 共有マテリアルを使うかどうか.
	[SerializeField]
	private Material useMaterial = null;            // 使用するマテリアル.
	[SerializeField]
	private Texture mainTexture = null;             // テクスチャ.
	[SerializeField]
	private Texture effectTexture = null;           // 効果テクスチャ.
	[SerializeField]
	private float effectTime = 0.5f;                // エフェクトの時間.
	[SerializeField]
	private float interval = 1.0f;                  // インターバル.
	[SerializeField]
	[Range(1.0f, 5.0f)]
	private float specularPower = 1f;               // 反射の強さ.
	[SerializeField]
	[Range(0.0f, 360.0f)]
	private float angle = 0f;                       // 反射の角度.
	[SerializeField]
	[Range(-1.0f, 1.0f)]
	private float uvOffset = 0f;                    // uv.
	[SerializeField]
	[Range(0.0f, 1.0f)]
	private float advanceTime = 0f;                 // 進行度.

	[SerializeField]
	[HideInInspector]
	private UITexture textureComponent = null;      // 呼び出し側が用意しない場合は自分で生成する.

	private StateMachine stateMachine = new StateMachine();	// ステートマシン.
	private TimeKeeper timeKeeper = null;           // 時間管理.

	public bool VisibleTexture
	{
		set
		{
			if(this.textureComponent == null)
			{
				return;
			}

			this.textureComponent.gameObject.SetActive(value);	
		}
	}

	public Texture MainTexture{
		set{ this.mainTexture = value; }
	}
	public Material UseMaterial{
		set{ this.useMaterial = value; }
	}
	public bool UseSharedMaterial{
		set{ this.useSharedMaterial = value; }
	}
	public float EffectTime{
		set{ this.effectTime = value; }
	}
	public float Interval{
		set{ this.interval = value; }
	}
	public float SpecularPower{
		set{ this.specularPower = Mathf.Clamp(value, 1.0f, 5.0f); }
	}
	public float Angle{
		set{ this.angle = Mathf.Clamp(value, 0.0f, 360.0f); }
	}
	public float UVOffset{
		set{ this.uvOffset = Mathf.Clamp(value, -1.0f, 1.0f); }
	}
	/// <summary>
	/// These setters go straight to textureComponent, which exists only after Awake.
	/// </summary>
	public Vector3 Position{
		set{ this.textureComponent.transform.localPosition = value; }
	}
	public Vector3 Scale{
		set{ this.textureComponent.transform.localScale = value; }
	}
	public Transform Parent{
		set{ this.textureComponent.transform.SetParent(value); }
	}
	public UIWidget.Pivot Pivot{
		set{ this.textureComponent.pivot = value; }
	}

	////////////////////////////////////////////////////////////

	protected void Awake()
	{
		// The timer is a component on this same object, shared by both states.
		this.timeKeeper = this.gameObject.AddComponent<TimeKeeper>();
		if(this.textureComponent == null)
		{
			this.textureComponent = this.CreateTextureObject();
		}
	}

	protected void Start()
	{
		if(!this.useSharedMaterial)
		{
			// CreateMaterial returns null when useMaterial is unset, so this path needs a template
			// material.
			this.textureComponent.material = this.CreateMaterial();
			this.useMaterial = this.textureComponent.material;
		}
		else
		{
			this.textureComponent.material = this.useMaterial;
		}

		// Each state method only assigns Begin and Update delegates, which stateMachine runs.
		this.stateMachine.SetState(this.State_SpecularEffect);
	}
	
	private void Update()
	{
		this.stateMachine.Execute();
	}

	private UITexture CreateTextureObject()
	{
		if(this.textureComponent != null)
		{
			return this.textureComponent;
		}

		GameObject go = new GameObject("Texture");
		go.transform.SetParentNormalize(this.transform);

		return go.AddComponent<UITexture>();
	}

	private Material CreateMaterial()
	{
		if(this.useSharedMaterial || (this.useMaterial == null))
		{
			return null;
		}

		// The template is copied so edits stay with this instance, and the shader is forced so the
		// expected properties exist.
		Material material = (useMaterial != null) ? Instantiate(useMaterial) as Material : new Material(Shader.Find(SHADER_NAME));
		material.shader = Shader.Find(SHADER_NAME);
		this.InitializeMaterial(material);

		return material;
	}

	private void InitializeMaterial(Material i_material)
	{
		if(i_material == null)
		{
			return;
		}

		i_material.SetTexture("_MainTex",   this.mainTexture);
		i_material.SetTexture("_EffectTex", this.effectTexture);
		
		i_material.SetFloat("_SpecularPower", this.specularPower);
		i_material.SetFloat("_Angle", this.angle);
		i_material.SetFloat("_UVOffset", this.uvOffset);

		// Starting values; later frames change only _AdvanceTime.
		i_material.SetFloat("_AdvanceTime", this.advanceTime);
	}

	// 反射エフェクト状態.
	private void State_SpecularEffect()
	{
		// 開始.
		this.stateMachine.Begin = () =>
		{
			this.timeKeeper.MeasureStart(effectTime);
		};

		// 更新.
		this.stateMachine.Update = () =>
		{
			// The period is written into advanceTime and looked up again on every frame.
			this.advanceTime = this.timeKeeper.GetPeriod();
			Material material = this.FindInPanelSelfDrawCallMaterial();
			if(material != null)
			{
				material.SetFloat("_AdvanceTime", this.advanceTime);
			}
			if(this.timeKeeper.IsTimeLimit())
			{
				this.stateMachine.SetState(this.State_Wait);
			}
		};
	}	

	private Material FindInPanelSelfDrawCallMaterial()
	{
		if(this.textureComponent.panel == null)
		{
			return null;
		}

		UIDrawCall drawCall = null;
		// The first draw call whose material equals the texture's material is taken.
		foreach(UIDrawCall call in this.textureComponent.panel.drawCalls)
		{
			if(call.material != this.textureComponent.material)
			{
				continue;
			}
			drawCall = call;
			break;
		}

		if(drawCall == null)
		{
			return null;
		}

		MeshRenderer renderer = drawCall.gameObject.GetComponent<MeshRenderer>();
		// When the draw call renders with a depth pass and has at least two materials, the second
		// one is used; otherwise the first.
		bool isSecondPassDraw = drawCall.depthPass && (renderer.sharedMaterials.Length >= 2);

		return isSecondPassDraw ? renderer.sharedMaterials[1] : renderer.sharedMaterials[0];
	}

	// 待機状態.
	private void State_Wait()
	{
		// 開始.
		this.stateMachine.Begin = () =>
		{
			// The same TimeKeeper is restarted with the pause length.
			this.timeKeeper.MeasureStart(interval);
		};

		// 更新.
		this.stateMachine.Update = () =>
		{
			if(this.timeKeeper.IsTimeLimit())
			{
				this.stateMachine.SetState(this.State_SpecularEffect);
			}
		};
	}
}
