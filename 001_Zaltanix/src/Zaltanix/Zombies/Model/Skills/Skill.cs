/*
 * Base model for a character skill built from a SkillStaticModel template. The constructor parses
 * the template's target and range strings into enums and pairs values_type with values into Value
 * objects. Subclasses override OnSightLogic to steer the owner while IsSkillWaitingForTarget is
 * set, and override CreateActions to produce a SkillActionsSequence. Perform validates and starts
 * that sequence, and IsCompleted then reports its state. The two AssociateTo overloads fill Owner
 * and OwnerView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Model.Skills.Values;
using Zaltanix.Zombies.Views.Characters;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Skills
{
	
	public class Skill : IModel 
	{
        public enum ERange
        {
            Same,
            HorizontalAdjacent,
            Infinity
        }
	
        public enum ETargetType
        {
            Room,
            Sector
        }

        public enum ETargetFilter
        {
            All,
            VerticalWall,
            HorizontalWall,
            Warehouse
        }
        
        public enum ETargetFocus
        {
            Self,
            FriendlyCharacters,
            EnemyCharacters,
            EnemyDefenses,
            Enemy
        }
        
        public Action<bool> OnSkillExecution;
        public Action OnSkillDisabled;
        public Action OnSkillHideFeedback;
        
        public Coroutine TriggeredSkillRoutine;

        /// <summary>
        /// Filled by subclasses while approaching or building actions.
        /// </summary>
        protected List<ITargeteable> targets;
        
        public bool IsSkillWaitingForTarget;
        
        public int GridTargetingX;
        public int GridTargetingY;
        
        private SkillActionsSequence _skillSequence;
        
        /// <summary>
        /// Each template string goes through ToEnum with its own default: Self, All, Room and Same.
        /// </summary>
        public Skill(SkillStaticModel template)
        {
            Template = template;
            TargetFocus = template.target_focus.ToEnum(ETargetFocus.Self);
            TargetFilter = template.target_filter.ToEnum(ETargetFilter.All);
            TargetType = template.target_type.ToEnum(ETargetType.Room);
            Range = template.range.ToEnum(ERange.Same);
            Values = new List<Value>();
            
            // Values are paired by index up to the shorter array: three types and two numbers give
            // two Values; each type is parsed with Flat as its default.
            for (int i = 0; i < template.values_type.Length && i < template.values.Length; i++)
            {
                Value.EType type = template.values_type[i].ToEnum(Value.EType.Flat);
                float value = template.values[i];
                Values.Add(new Value(type, value));
            }

            // Subclass constructors run after this and may set the flag to true.
            IsSkillWaitingForTarget = false;
        }
        
        /// <summary>
        /// The setter writes into the template, so NameKey and DescriptionKey change with it.
        /// </summary>
        public string Id {
            get => Template.id;
            set => Template.id = value;
        }
        public SkillStaticModel Template { get; private set; }
        public string NameKey => Template.id;
        /// <summary>
        /// Example: an id of SK_A gives SK_A_DESCRIPTION.
        /// </summary>
        public string DescriptionKey => Template.id + "_DESCRIPTION";
        public ETargetType TargetType { get; private set; }
        public ETargetFilter TargetFilter { get; private set; }
        public ETargetFocus TargetFocus { get; private set; }
        public ERange Range { get; private set; }
        public List<Value> Values { get; private set; }
        public Character Owner { get; private set; }
        public CharacterView OwnerView { get; private set; }

        public virtual void OnSightLogic()
        {
            
        }
        
        protected virtual IEnumerator SkillRoutine(GameObject obj)
        {
            yield break;
        }
        
        /// <summary>
        /// Returns false when CreateActions gives null or a sequence flagged invalid; only a valid
        /// sequence is started. The stored sequence is replaced on every call, even a failing one.
        /// </summary>
        public bool Perform (Action<bool> onExecutionSuccess)
        {
            _skillSequence = CreateActions(onExecutionSuccess);
            if (_skillSequence == null)
            {
                return false;
            }
            
            if (!_skillSequence.IsSequenceValid)
            {
                Debug.LogWarning("No sequences were created by CreateActions, check desired conditions in case");
                return false;
            }
            
            _skillSequence.Perform();
            return true;
        }
        
        /// <summary>
        /// Reads the sequence stored by the last Perform; until Perform has stored one, the field
        /// is null.
        /// </summary>
        public bool IsCompleted()
        {
            return _skillSequence.IsCompleted;
        }

        /// <summary>
        /// Sets Owner only; OwnerView comes from the other overload, and subclasses read both, so
        /// both calls are needed before Perform.
        /// </summary>
        public void AssociateTo(Character character)
        {
            Owner = character;
            
            for (int i = 0; i < Values.Count; i++)
            {
                Values[i].AssociateTo(character);
            }
        }

        /// <summary>
        /// Also registers this skill with the view's AI controller and binds the values to the
        /// view's model.
        /// </summary>
        public void AssociateTo(CharacterView view)
        {
            OwnerView = view;
            
            view.AiController.AssociateSkill(this);
            
            for (int i = 0; i < Values.Count; i++)
            {
                Values[i].AssociateTo(view.Model);
            }
        }

        /// <summary>
        /// Always logs a warning and returns null.
        /// </summary>
        static public Skill Create(SkillStaticModel template)
        {
            Debug.LogWarning("Deprecated: used bhvr trees as skill logic! Returning null");

            return null;
        }

        protected virtual SkillActionsSequence CreateActions(Action<bool> onExecutionSuccess)
        {
            return null;
        }
	}

    /// <summary>
    /// Raw template data; the Skill constructor reads target_type, target_filter, target_focus,
    /// range, values_type and values, and subclasses index the resulting Values by position.
    /// </summary>
    public class SkillStaticModel
    {
        public string id;
        public string type;
        public bool interruptable;
        public string target_type;
        public string target_filter;
        public string target_focus;
        public string range;
        public float cooldown;
        public string[] values_type;
        public float[] values;
    }
}
