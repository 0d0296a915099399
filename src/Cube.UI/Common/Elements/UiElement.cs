/*
 * Base for UI elements that form a tree: construction attaches the element to its parent's
 * Children list, and UpdateLayout resolves constraints top-down, passing each element's computed
 * Position and Size to its children. Each child's Z coordinate is its parent's ZOrder plus one, so
 * deeper elements get larger Z values. Changing CurrentState swaps the active style rules from
 * ElementStyle. The generic subclass adds a value that raises ValueChanged only on real changes.
 */
using System.Collections;
using System.Numerics;
using Cube.Core.Maths.Base;
using Cube.Framework.Renderer;
using Cube.GameSystems.BaseAssets;
using Cube.UI.Common.Styles;

namespace Cube.UI.Common.Elements;

public abstract class UiElement : IUiElement
{
    protected UiElement(Shader shader, IUiElement? parent)
    {
        Children = [];

        Shader = shader;
        Parent = parent;
        // Adding to the parent here makes a child part of the parent's layout pass as soon as it
        // is constructed.
        if (parent != null) parent.Children.Add(this);

        Position = Vector3.Zero;
        Size = new Size(0, 0);
        ElementStyle = new ElementStyle();
        Constraints = UiConstraints.Default;
        
        // Behavioral
        _currentState = UiElementState.Default;
        // Rules for the default state are cached now, because the CurrentState setter only
        // refreshes them when the state actually changes.
        _currentStyle = ElementStyle.GetRulesForState(_currentState);
    }

    public Shader Shader { get; }
    public IUiElement? Parent { get; }
    public IList<IUiElement> Children { get; }

    public System.Action<IUiElement>? OnUpdate { get; set; }

    public System.Action<IUiElement>? OnRender { get; set; }

    public Vector3 Position { get; private set; }
    public Size Size { get; private set; }
    public IUiConstraints Constraints { get; set; }
    public IElementStyle ElementStyle { get; set; }
    public bool Visible { get; } = true;
    public float ZOrder { get; set; } = 900f;

    // Behavioral
    private UiElementState _currentState;
    private IUiStyleRules? _currentStyle;

    public UiElementState CurrentState
    {
        get => _currentState;
        set
        {
            if (_currentState == value) return;
            _currentState = value;
            ApplyStyleForState(_currentState);
        }
    }

    public virtual void OnInit()
    {
    }

    public virtual void Update(double deltaTime)
    {
        OnUpdate?.Invoke(this);
    }

    public virtual void Render(IRenderer renderer)
    {
        OnRender?.Invoke(this);
    }

    void IUiElement.UpdateLayout(Vector3 parentPosition, Size parentSize)
    {
        // Size is resolved first because CalculateX and CalculateY need the element's own width
        // and height.
        var width = Constraints.CalculateWidth(parentSize.Width);
        var height = Constraints.CalculateHeight(parentSize.Height);
        var x = Constraints.CalculateX(parentPosition.X, parentSize.Width, width);
        var y = Constraints.CalculateY(parentPosition.Y, parentSize.Height, height);
        
        // A root keeps its own ZOrder (900 unless changed); a child of such a root gets 901 and a
        // grandchild 902, since each parent sets its ZOrder before recursing.
        ZOrder = Parent?.ZOrder + 1f ?? ZOrder;
        
        Position = new Vector3(x, y, ZOrder);
        Size = new Size(width, height);
        
        foreach (var child in Children)
        {
            child.UpdateLayout(Position, Size);
        }
    }

    private void ApplyStyleForState(UiElementState state) => _currentStyle = ElementStyle.GetRulesForState(state);
}

public abstract class UiElement<TValueType> : UiElement
{
    protected UiElement(Shader shader, IUiElement? parent, TValueType initialValue)
        : base(shader, parent)
    {
        _value = initialValue;
    }

    private TValueType _value;

    public TValueType Value
    {
        get => _value;
        set
        {
            // Uses the default equality comparer, so assigning an equal value fires no
            // ValueChanged.
            if (EqualityComparer<TValueType>.Default.Equals(_value, value)) return;
            _value = value;
            ValueChanged?.Invoke(value);
        }
    }

    public Action<TValueType>? ValueChanged { get; set; } = null;
}
