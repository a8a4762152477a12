/*
 * Static helpers for a Unity project: building GameObjects and auto-filling their attributed
 * fields, configuring UI components, interpolation and easing math, growing and shrinking arrays,
 * name-keyed setting arrays, and JSON load and save of a Settings object. The "WithComponents"
 * builders add every requested component first and only then call AutoAssignGameObject, which
 * passes each component on the object through AutoAssignComponent, so a field can resolve to a
 * sibling added in the same call. No method keeps state between calls. The array and setting
 * helpers hand back arrays the caller must store, because adding or removing builds a new array
 * rather than resizing the old one.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

public class MonkeyLibrary
{
	/// <summary>
	/// The nested initializer assigns in the order written, so the parent is set before
	/// localPosition and relativePosition is measured in the parent's space.
	/// </summary>
	public static GameObject AttachNewChild(string objectName, Transform parent, Vector3 relativePosition)
	{
		return new GameObject(objectName) { transform = {parent = parent, localPosition = relativePosition} };
	}
	/// <summary>
	/// Components are added in array order and auto-assignment runs once after all of them exist,
	/// so an AutoAssign field on the first component can pick up a component added later in the
	/// same array. A null componentTypes throws after the child has already been created.
	/// </summary>
	public static GameObject AttachNewChildWithComponents(string objectName, Transform parent, Vector3 relativePosition, Type[] componentTypes)
	{
		GameObject gameObject = MonkeyLibrary.AttachNewChild(objectName, parent, relativePosition);
		for(int i = 0; i < componentTypes.Length; i++)
		{
			gameObject.AddComponent(componentTypes[i]);
		}
		MonkeyLibrary.AutoAssignGameObject(gameObject);
		return gameObject;
	}
	/// <summary>
	/// Reads the component's public fields by reflection. For each field carrying AutoAssign it
	/// uses the first such attribute to choose which object to search, then stores the component of
	/// the field's declared type found there. If either the object or the component is not found,
	/// the field keeps its current value.
	/// </summary>
	public static void AutoAssignComponent(Component componentToAutoAssign)
	{
		FieldInfo[] componentDeclaredFields = componentToAutoAssign.GetType().GetFields();
		for(int i = 0; i < componentDeclaredFields.Length; i++)
		{
			object[] autoAssignAttribute = componentDeclaredFields[i].GetCustomAttributes( typeof(AutoAssign), false );
			if(autoAssignAttribute.Length > 0)
			{
				AutoAssign customAttribute = autoAssignAttribute[0] as AutoAssign;
				GameObject autoAssignObject;
				// The literal "Self" means the component's own GameObject; any other value is
				// looked up as a GameObject name with GameObject.Find, which only sees active
				// objects.
				if(customAttribute.m_ObjectToSearch == "Self")
				{
					autoAssignObject = componentToAutoAssign.gameObject;
				}
				else
				{
					autoAssignObject = GameObject.Find(customAttribute.m_ObjectToSearch);
				}
				if(autoAssignObject != null)
				{
					// Because the lookup uses the field's declared type, a field typed as a base
					// class receives any component derived from it.
					Component foundComponent = autoAssignObject.GetComponent( componentDeclaredFields[i].FieldType );
					if(foundComponent != null)
					{
						componentDeclaredFields[i].SetValue(componentToAutoAssign, foundComponent);
					}
				}
			}
		}
	}
	/// <summary>
	/// GetComponents&lt;Component&gt; includes the Transform as well as every other component on
	/// the object.
	/// </summary>
	public static void AutoAssignGameObject(GameObject objectToAutoAssign)
	{
		Component[] components = objectToAutoAssign.GetComponents<Component>();
		foreach(Component component in components)
		{
			MonkeyLibrary.AutoAssignComponent(component);
		}
	}
	/// <summary>
	/// Unlike AttachNewChild, this sets the world position and leaves the object at the scene root.
	/// </summary>
	public static GameObject CreateGameObject(string objectName, Vector3 position)
	{
		return new GameObject(objectName) { transform = {position = position} };
	}
	/// <summary>
	/// Uses the same add-then-auto-assign order as AttachNewChildWithComponents, but for a
	/// root-level object.
	/// </summary>
	public static GameObject CreateGameObjectWithComponents(string objectName, Vector3 position, Type[] componentTypes)
	{
		GameObject gameObject = MonkeyLibrary.CreateGameObject(objectName, position);
		for(int i = 0; i < componentTypes.Length; i++)
		{
			gameObject.AddComponent(componentTypes[i]);
		}
		MonkeyLibrary.AutoAssignGameObject(gameObject);
		return gameObject;
	}
	/// <summary>
	/// Adds a Button with transitions turned off, plus an Image that carries the sprite and size.
	/// The Image's rectTransform is the object's own RectTransform, so sizeDelta sizes the whole
	/// button.
	/// </summary>
	public static Button AttachButtonComponentNoTransition(GameObject gameObject, Vector2 sizeDelta, Sprite image, Image.Type imageType, Color color)
	{
		Button buttonComponent = gameObject.AddComponent<Button>();
		buttonComponent.transition = Selectable.Transition.None;
		Image imageComponent = gameObject.AddComponent<Image>();
		imageComponent.type = imageType;
		imageComponent.rectTransform.sizeDelta = sizeDelta;
		imageComponent.sprite = image;
		return buttonComponent;
	}
	/// <summary>
	/// Works like the no-transition variant but with SpriteSwap. defaultSprite is shown normally,
	/// and the new SpriteState sets only pressedSprite, leaving its other state sprites at their
	/// defaults.
	/// </summary>
	public static Button AttachButtonComponentTwoStateTransition(GameObject gameObject, Vector2 sizeDelta, Sprite defaultSprite, Sprite pressedSprite, Image.Type imageType, Color color)
	{
		Button buttonComponent = gameObject.AddComponent<Button>();
		buttonComponent.transition = Selectable.Transition.SpriteSwap;
		Image imageComponent = gameObject.AddComponent<Image>();
		imageComponent.type = imageType;
		imageComponent.rectTransform.sizeDelta = sizeDelta;
		imageComponent.sprite = defaultSprite;
		buttonComponent.spriteState = new SpriteState()
		{
			pressedSprite = pressedSprite
		};
		return buttonComponent;
	}
	/// <summary>
	/// Adds a CanvasGroup with an explicit starting alpha and input flags, so a panel can start
	/// hidden or inert.
	/// </summary>
	public static CanvasGroup AttachCanvasGroupComponent(GameObject gameObject, float startingAlpha, bool interactable, bool blockRaycasts)
	{
		CanvasGroup canvasGroup = gameObject.AddComponent<CanvasGroup>();
		canvasGroup.alpha = startingAlpha;
		canvasGroup.interactable = interactable;
		canvasGroup.blocksRaycasts = blockRaycasts;
		return canvasGroup;
	}
	/// <summary>
	/// Adds an Image with its sprite, draw type, tint and size; sizeDelta is applied to the
	/// object's RectTransform.
	/// </summary>
	public static Image AttachImageComponent(GameObject gameObject, Vector2 sizeDelta, Sprite image, Image.Type imageType, Color color)
	{
		Image imageComponent = gameObject.AddComponent<Image>();
		imageComponent.type = imageType;
		imageComponent.rectTransform.sizeDelta = sizeDelta;
		imageComponent.sprite = image;
		imageComponent.color = color;
		return imageComponent;
	}
	/// <summary>
	/// Adds a Text sized by sizeDelta, with text aligned inside that box by anchor, which defaults
	/// to centred.
	/// </summary>
	public static Text AttachTextComponent(GameObject gameObject, string text, Font font, Color color, int fontSize, Vector2 sizeDelta, TextAnchor anchor = TextAnchor.MiddleCenter)
	{
		Text textComponent = gameObject.AddComponent<Text>();
		textComponent.fontSize = fontSize;
		textComponent.rectTransform.sizeDelta = sizeDelta;
		textComponent.text = text;
		textComponent.font = font;
		textComponent.color = color;
		textComponent.alignment = anchor;
		return textComponent;
	}
	/// <summary>
	/// Stops input and raycast blocking for everything under the group. Alpha defaults to 0, but a
	/// caller can pass, for example, 0.5 to leave the panel half-transparent while inert.
	/// </summary>
	public static void DisableCanvasGroup(CanvasGroup canvasGroup, float alpha = 0.0f)
	{
		canvasGroup.alpha = alpha;
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
	}
	/// <summary>
	/// Counterpart of DisableCanvasGroup: restores input and raycast blocking, and alpha defaults
	/// to fully visible.
	/// </summary>
	public static void EnableCanvasGroup(CanvasGroup canvasGroup, float alpha = 1.0f)
	{
		canvasGroup.alpha = alpha;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
	}
	/// <summary>
	/// Linear blend with t left unclamped, so values outside 0..1 extrapolate: a=0, b=10 with t=1.5
	/// gives 15, and with t=-0.5 gives -5.
	/// </summary>
	public static float LerpUnclamped(float a, float b, float t)
	{
		return t * b + (1f - t) * a;
	}
	/// <summary>
	/// Per-axis form of the float version, with 1 - t computed once. For example, t=0.5 between
	/// (0,0,0) and (2,4,6) gives (1,2,3).
	/// </summary>
	public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
	{
		float oneMinusT = 1f - t;
		return new Vector3(t * b.x + oneMinusT * a.x, t * b.y + oneMinusT * a.y, t * b.z + oneMinusT * a.z);
	}
	/// <summary>
	/// Truncates toward zero rather than rounding to nearest, by scaling by 10^n, casting to int
	/// and dividing back. With 2 places, 3.14159 becomes 314.159, then 314, then 3.14; 2.999 gives
	/// 2.99; and -1.239 gives -1.23.
	/// </summary>
	public static float RoundFloat(float floatToRound, int numberOfDecimalPoints = 2)
	{
		float power = Mathf.Pow(10, numberOfDecimalPoints);
		return (int)(floatToRound * power) / power;
	}
	/// <summary>
	/// Advances by one while the next index stays below maximumValue, otherwise returns
	/// valueToWrapTo. With maximumValue 5 and a wrap value of 0, index 3 gives 4 and index 4 gives
	/// 0.
	/// </summary>
	public static int GetNextValidIndex(int currentIndex, int maximumValue, int valueToWrapTo)
	{
		if(currentIndex < maximumValue - 1)
		{
			return currentIndex + 1;
		}
		else
		{
			return valueToWrapTo;
		}
	}
	public static int GetPreviousValidIndex(int currentIndex, int minimumValue, int valueToWrapTo)
	{
		if(currentIndex > minimumValue + 1)
		{
			return currentIndex - 1;
		}
		else
		{
			return valueToWrapTo;
		}
	}
	/// <summary>
	/// Casts a ray from the main camera through the given point, which ScreenPointToRay treats as
	/// screen pixels, and returns where that ray meets the plane. Camera.main must exist when this
	/// is called.
	/// </summary>
	public static Vector3 GetWorldPosition(Plane projectionPlane, Vector2 viewportPosition)
	{
		Vector3 worldPosition = Vector3.zero;
        Ray ray = Camera.main.ScreenPointToRay(viewportPosition);
		float dist;
        // Raycast returns false when the ray is parallel to the plane or the hit lies behind the
        // camera; the result then stays Vector3.zero, the same value a real hit at the origin
        // would give.
        if (projectionPlane.Raycast(ray, out dist))
        {
			worldPosition = ray.origin + ray.direction * dist;
        }
		return worldPosition;
	}
	/// <summary>
	/// Power curve that starts slowly: with the default power 2, t=0.5 gives 0.25.
	/// </summary>
	public static float EaseIn(float t, float power = 2.0f)
	{
		return Mathf.Pow(t, power);
	}
	/// <summary>
	/// Mirror of EaseIn that starts fast: with power 2, t=0.5 gives 1 - 0.25 = 0.75.
	/// </summary>
	public static float EaseOut(float t, float power = 2.0f)
	{
		return 1.0f - Mathf.Pow(1.0f - t, power);
	}
	/// <summary>
	/// Splits t at 0.5, rescales each half to 0..1, applies ease-in below and ease-out above, and
	/// maps each onto half the output. With both powers at 2, t=0.25 gives 0.5² × 0.5 = 0.125 and
	/// t=0.75 gives 1 - 0.5² × 0.5 = 0.875. Both halves give 0.5 at t=0.5, so the curve joins there
	/// for any powers.
	/// </summary>
	public static float EaseInOut(float t, float inPower = 2.0f, float outPower = 2.0f)
	{
		if(t < 0.5f)
		{
			//Quadratic EaseInOut range 0f - 0.5f
			return Mathf.Pow(t / 0.5f, inPower) * 0.5f;
		}
		else
		{
			//Quadratic EaseInOut range 0.5f - 1.0f
			return 1.0f -  Mathf.Pow(1.0f - (t - 0.5f) / 0.5f, outPower) * 0.5f;
		}
	}
	/* ANIMATION ADDITIONS */
	public static void AppendAnimations(Animation animationsToAppend, Animation animationsToAddTo)
	{
		// Each state's clip is added to the target under the state's name, so the target can play
		// it by the same name the source used.
		foreach (AnimationState animationClipToRetarget in animationsToAppend)
        {
            animationsToAddTo.AddClip(animationClipToRetarget.clip, animationClipToRetarget.name);           
        }
	}
	/// <summary>
	/// Removes every clip whose name contains none of the keep strings. Matching is a
	/// case-sensitive substring test, so keeping "Idle" also keeps "Idle_Long" and "BigIdle". An
	/// empty keep array removes every clip.
	/// </summary>
	public static void ClearAnimations(string[] animationsToKeep, Animation animationsToClear)
	{
		// A copy of the states is walked, since removing a clip shifts the ones after it.
		foreach (AnimationState animationClip in animationsToClear.Cast<AnimationState>().ToArray())
        {
			bool keepClip = false;
			for(int j = 0; j < animationsToKeep.Length; j++)
			{
				if(animationClip.clip.name.Contains(animationsToKeep[j]))
				{
					keepClip = true;
				}
			}
			if(!keepClip)
			{
				animationsToClear.RemoveClip(animationClip.clip);
			}
		}
	}
	/* ANIMATOR OVERRIDE */
	public static void ResetAllAnimatorOverrides(Animator animator)
	{
		// Wraps the animator's current controller in a fresh override controller, sets every
		// override to null so each original clip plays, and installs the wrapper on the animator.
		AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
		if(animatorOverrideController != null)
		{
			List<KeyValuePair<AnimationClip, AnimationClip>> overrides = new List<KeyValuePair<AnimationClip, AnimationClip>>(animatorOverrideController.overridesCount);
			// GetOverrides fills the list with one pair per original clip; the capacity passed
			// above only avoids regrowth.
			animatorOverrideController.GetOverrides(overrides);
			for(int i = 0; i < overrides.Count; i++)
			{
				// KeyValuePair is immutable, so each entry is rebuilt with the same original clip
				// and a null override.
				overrides[i] = new KeyValuePair<AnimationClip, AnimationClip>(overrides[i].Key, null);
			}
			// The edited list must be written back, because changing the list alone does not
			// change the controller.
			animatorOverrideController.ApplyOverrides(overrides);
			animator.runtimeAnimatorController = animatorOverrideController;
		}
	}
	/* Array Management */
	public static bool[] AddToBoolArray(bool newBool, bool[] existingArray)
	{
		// Builds a copy one element longer, with newBool last: [true, false] plus true gives
		// [true, false, true]. The input array is left unchanged, so callers must keep the
		// returned array. A null input throws.
		bool[] updatedArray = new bool[existingArray.Length + 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			updatedArray[i] = existingArray[i];
		}
		updatedArray[updatedArray.Length - 1] = newBool;
		return updatedArray;
	}
	public static int[] AddToIntArray(int newInt, int[] existingArray)
	{
		// Same copy-and-append as AddToBoolArray, for ints.
		int[] updatedArray = new int[existingArray.Length + 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			updatedArray[i] = existingArray[i];
		}
		updatedArray[updatedArray.Length - 1] = newInt;
		return updatedArray;
	}
	public static float[] AddToFloatArray(float newFloat, float[] existingArray)
	{
		// Same copy-and-append as AddToBoolArray, for floats.
		float[] updatedArray = new float[existingArray.Length + 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			updatedArray[i] = existingArray[i];
		}
		updatedArray[updatedArray.Length - 1] = newFloat;
		return updatedArray;
	}
	public static string[] AddToStringArray(string newString, string[] existingArray)
	{
		// Same copy-and-append as AddToBoolArray, for strings.
		string[] updatedArray = new string[existingArray.Length + 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			updatedArray[i] = existingArray[i];
		}
		updatedArray[updatedArray.Length - 1] = newString;
		return updatedArray;
	}
	public static Component[] AddToComponentArray(Component newComponent, Component[] existingArray)
	{
		// Only the reference is stored in the new array; nothing is attached to any GameObject.
		Component[] updatedArray = new Component[existingArray.Length + 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			updatedArray[i] = existingArray[i];
		}
		updatedArray[updatedArray.Length - 1] = newComponent;
		return updatedArray;
	}
	//removal
	public static bool[] RemoveFromBoolArray(int elementToRemove, bool[] existingArray)
	{
		// The array must be non-empty and elementToRemove must lie in 0..Length-1; otherwise the
		// shorter array cannot be sized or indexed and an exception is thrown. Later elements
		// shift down by one, so removing index 1 from [a, b, c] gives [a, c].
		bool[] updatedArray = new bool[existingArray.Length - 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			if(i < elementToRemove)
			{
				updatedArray[i] = existingArray[i];
			}
			else if(i > elementToRemove)
			{
				updatedArray[i - 1] = existingArray[i];
			}
		}
		return updatedArray;
	}
	public static int[] RemoveFromIntArray(int elementToRemove, int[] existingArray)
	{
		// Same skip-and-shift as RemoveFromBoolArray, with the same index precondition.
		int[] updatedArray = new int[existingArray.Length - 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			if(i < elementToRemove)
			{
				updatedArray[i] = existingArray[i];
			}
			else if(i > elementToRemove)
			{
				updatedArray[i - 1] = existingArray[i];
			}
		}
		return updatedArray;
	}
	public static float[] RemoveFromFloatArray(int elementToRemove, float[] existingArray)
	{
		// Same skip-and-shift as RemoveFromBoolArray, with the same index precondition.
		float[] updatedArray = new float[existingArray.Length - 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			if(i < elementToRemove)
			{
				updatedArray[i] = existingArray[i];
			}
			else if(i > elementToRemove)
			{
				updatedArray[i - 1] = existingArray[i];
			}
		}
		return updatedArray;
	}
	public static string[] RemoveFromStringArray(int elementToRemove, string[] existingArray)
	{
		// Same skip-and-shift as RemoveFromBoolArray, with the same index precondition.
		string[] updatedArray = new string[existingArray.Length - 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			if(i < elementToRemove)
			{
				updatedArray[i] = existingArray[i];
			}
			else if(i > elementToRemove)
			{
				updatedArray[i - 1] = existingArray[i];
			}
		}
		return updatedArray;
	}
	public static Component[] RemoveFromComponentArray(int elementToRemove, bool destroyComponent, Component[] existingArray)
	{
		// Same skip-and-shift as RemoveFromBoolArray, applied to component references.
		Component[] updatedArray = new Component[existingArray.Length - 1];
		for(int i = 0; i < existingArray.Length; i++)
		{
			if(i < elementToRemove)
			{
				updatedArray[i] = existingArray[i];
			}
			else if(i > elementToRemove)
			{
				updatedArray[i - 1] = existingArray[i];
			}
		}
		return updatedArray;
	}
	/* SETTING MANAGEMENT */
	public static BoolSetting[] AddBoolSetting(BoolSetting[] currentArray, bool newBool, string settingName)
	{
		// Adds or updates a setting by name. A null array becomes a one-entry array. If
		// settingName already exists, its value is overwritten in place and the same array is
		// returned; otherwise a new array with the setting appended is returned. For example,
		// [("music", true)] with ("music", false) returns the same array now holding false, while
		// ("sfx", true) returns a two-entry array.
		if(currentArray == null)
		{
			currentArray = new BoolSetting[1];
			currentArray[0] = new BoolSetting()
			{
				m_Value = newBool,
				m_Name = settingName
			};
		}
		else
		{
			// updatedArray is filled during the search and becomes the result only when no name
			// matched.
			BoolSetting[] updatedArray = new BoolSetting[currentArray.Length + 1];
			bool objectAlreadyExists = false;
			for(int i = 0; i < currentArray.Length; i++)
			{
				// Every entry with the matching name is updated, so duplicates already in the
				// array all receive the new value.
				if(currentArray[i].m_Name == settingName)
				{
					objectAlreadyExists = true;
					currentArray[i].m_Value = newBool;
				}
				updatedArray[i] = currentArray[i];
			}
			if(!objectAlreadyExists)
			{
				updatedArray[updatedArray.Length - 1] = new BoolSetting()
				{
					m_Value = newBool,
					m_Name = settingName
				};
				currentArray = updatedArray;
			}
		}		
		return currentArray;
	}
	public static FloatSetting[] AddFloatSetting(FloatSetting[] currentArray, float newFloat, string settingName)
	{
		// Same add-or-update by name as AddBoolSetting, for floats.
		if(currentArray == null)
		{
			currentArray = new FloatSetting[1];
			currentArray[0] = new FloatSetting()
			{
				m_Value = newFloat,
				m_Name = settingName
			};
		}
		else
		{
			FloatSetting[] updatedArray = new FloatSetting[currentArray.Length + 1];
			bool objectAlreadyExists = false;
			for(int i = 0; i < currentArray.Length; i++)
			{
				if(currentArray[i].m_Name == settingName)
				{
					objectAlreadyExists = true;
					currentArray[i].m_Value = newFloat;
				}
				updatedArray[i] = currentArray[i];
			}
			if(!objectAlreadyExists)
			{
				updatedArray[updatedArray.Length - 1] = new FloatSetting()
				{
					m_Value = newFloat,
					m_Name = settingName
				};
				currentArray = updatedArray;
			}
		}
		return currentArray;
	}
	public static IntSetting[] AddIntSetting(IntSetting[] currentArray, int newInt, string settingName)
	{
		// Same add-or-update by name as AddBoolSetting, for ints.
		if(currentArray == null)
		{
			currentArray = new IntSetting[1];
			currentArray[0] = new IntSetting(){
				m_Value = newInt,
				m_Name = settingName
			};
		}
		else
		{
			IntSetting[] updatedArray = new IntSetting[currentArray.Length + 1];
			bool objectAlreadyExists = false;
			for(int i = 0; i < currentArray.Length; i++)
			{
				if(currentArray[i].m_Name == settingName)
				{
					objectAlreadyExists = true;
					currentArray[i].m_Value = newInt;
				}
				updatedArray[i] = currentArray[i];
			}
			if(!objectAlreadyExists)
			{
				updatedArray[updatedArray.Length - 1] = new IntSetting()
				{
					m_Value = newInt,
					m_Name = settingName
				};
				currentArray = updatedArray;
			}
		}
		return currentArray;
	}
	public static StringSetting[] AddStringSetting(StringSetting[] currentArray, string newString, string settingName)
	{
		// Same add-or-update by name as AddBoolSetting, for strings.
		if(currentArray == null)
		{
			currentArray = new StringSetting[1];
			currentArray[0] = new StringSetting()
			{
				m_Value = newString,
				m_Name = settingName
			};
		}
		else
		{
			StringSetting[] updatedArray = new StringSetting[currentArray.Length + 1];
			bool objectAlreadyExists = false;
			for(int i = 0; i < currentArray.Length; i++)
			{
				if(currentArray[i].m_Name == settingName)
				{
					objectAlreadyExists = true;
					currentArray[i].m_Value = newString;
				}
				updatedArray[i] = currentArray[i];
			}
			if(!objectAlreadyExists)
			{
				updatedArray[updatedArray.Length - 1] = new StringSetting()
				{
					m_Value = newString,
					m_Name = settingName
				};
				currentArray = updatedArray;
			}
		}
		return currentArray;
	}
	public static VectorSetting[] AddVectorSetting(VectorSetting[] currentArray, Vector3 newVector, string settingName)
	{
		// Same add-or-update by name as AddBoolSetting, for vectors.
		if(currentArray == null)
		{
			currentArray = new VectorSetting[1];
			currentArray[0] = new VectorSetting()
			{
				m_Value = newVector,
				m_Name = settingName
			};
		}
		else
		{
			VectorSetting[] updatedArray = new VectorSetting[currentArray.Length + 1];
			bool objectAlreadyExists = false;
			for(int i = 0; i < currentArray.Length; i++)
			{
				if(currentArray[i].m_Name == settingName)
				{
					objectAlreadyExists = true;
					currentArray[i].m_Value = newVector;
				}
				updatedArray[i] = currentArray[i];
			}
			if(!objectAlreadyExists)
			{
				updatedArray[updatedArray.Length - 1] = new VectorSetting()
				{
					m_Value = newVector,
					m_Name = settingName
				};
				currentArray = updatedArray;
			}
		}
		return currentArray;
	}
	/// <summary>
	/// Returns defaultValue when the array is null or no name matches. The loop does not stop at a
	/// match, so when names are duplicated the last matching entry wins.
	/// </summary>
	public static bool GetBoolSetting(BoolSetting[] arrayToSearch, string settingName, bool defaultValue)
	{
		bool valueToReturn = defaultValue;
		if(arrayToSearch != null)
		{
			for(int i = 0; i < arrayToSearch.Length; i++)
			{
				if(arrayToSearch[i].m_Name == settingName)
				{
					valueToReturn = arrayToSearch[i].m_Value;
				}
			}
		}
		return valueToReturn;
	}
	public static float GetFloatSetting(FloatSetting[] arrayToSearch, string settingName, float defaultValue)
	{
		// Same lookup as GetBoolSetting: the default on null or no match, and the last duplicate
		// wins.
		float valueToReturn = defaultValue;
		if(arrayToSearch != null)
		{
			for(int i = 0; i < arrayToSearch.Length; i++)
			{
				if(arrayToSearch[i].m_Name == settingName)
				{
					valueToReturn = arrayToSearch[i].m_Value;
				}
			}
		}
		return valueToReturn;
	}
	public static int GetIntSetting(IntSetting[] arrayToSearch, string settingName, int defaultValue)
	{
		// Same lookup as GetBoolSetting: the default on null or no match, and the last duplicate
		// wins.
		int valueToReturn = defaultValue;
		if(arrayToSearch != null)
		{
			for(int i = 0; i < arrayToSearch.Length; i++)
			{
				if(arrayToSearch[i].m_Name == settingName)
				{
					valueToReturn = arrayToSearch[i].m_Value;
				}
			}
		}
		return valueToReturn;
	}
	public static string GetStringSetting(StringSetting[] arrayToSearch, string settingName, string defaultValue)
	{
		// Same lookup as GetBoolSetting: the default on null or no match, and the last duplicate
		// wins.
		string valueToReturn = defaultValue;
		if(arrayToSearch != null)
		{
			for(int i = 0; i < arrayToSearch.Length; i++)
			{
				if(arrayToSearch[i].m_Name == settingName)
				{
					valueToReturn = arrayToSearch[i].m_Value;
				}
			}
		}
		return valueToReturn;
	}
	public static Vector3 GetVectorSetting(VectorSetting[] arrayToSearch, string settingName, Vector3 defaultValue)
	{
		// Same lookup as GetBoolSetting: the default on null or no match, and the last duplicate
		// wins.
		Vector3 valueToReturn = defaultValue;
		if(arrayToSearch != null)
		{
			for(int i = 0; i < arrayToSearch.Length; i++)
			{
				if(arrayToSearch[i].m_Name == settingName)
				{
					valueToReturn = arrayToSearch[i].m_Value;
				}
			}
		}
		return valueToReturn;
	}
		/// <summary>
		/// Reads persistentDataPath/folderPath/fileName and parses it with JsonUtility. A missing
		/// file, or JSON that makes FromJson throw ArgumentException, yields a freshly constructed
		/// Settings instead of an error. Other exceptions, such as read failures, still propagate.
		/// </summary>
		public static Settings LoadSettings(string folderPath, string fileName)
	{
		Settings loadedSettings = new Settings();
		string loadPath = Application.persistentDataPath + "/" + folderPath + "/" + fileName;
		if(File.Exists(loadPath))
		{
			Debug.Log("MonkeyLibrary: LoadSettings() Loading file " + loadPath);
			try
			{
				loadedSettings = JsonUtility.FromJson<Settings>(File.ReadAllText(loadPath));
			}
			catch(ArgumentException)
			{
			}
		}
		return loadedSettings;		
	}
	/// <summary>
	/// Writes to the same path LoadSettings reads, so matching folder and file names round-trip.
	/// CreateDirectory does nothing when the folder already exists, and WriteAllText replaces any
	/// earlier file.
	/// </summary>
	public static void SaveSettings(string folderPath, string fileName, Settings settingsToSave)
	{
		string saveDirectory = Application.persistentDataPath + "/" + folderPath + "/";
		string savePath = saveDirectory + fileName;
		Directory.CreateDirectory(saveDirectory);
		File.WriteAllText(savePath, JsonUtility.ToJson(settingsToSave));
	}
}
