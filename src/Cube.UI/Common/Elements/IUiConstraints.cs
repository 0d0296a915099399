using Cube.UI.Common.Constraints;

namespace Cube.UI.Common.Elements;

/// <summary>
/// Defines the constraints used to position and size UI elements.
/// </summary>
public interface IUiConstraints
{
    #region Constrainst
    /// <summary>
    /// Gets the X position constraint.
    /// </summary>
    IConstraint? XConstraint { get; }

    /// <summary>
    /// Gets the minimum X position constraint.
    /// </summary>
    IConstraint? MinXConstraint { get; }

    /// <summary>
    /// Gets the maximum X position constraint.
    /// </summary>
    IConstraint? MaxXConstraint { get; }

    /// <summary>
    /// Gets the Y position constraint.
    /// </summary>
    IConstraint? YConstraint { get; }

    /// <summary>
    /// Gets the minimum Y position constraint.
    /// </summary>
    IConstraint? MinYConstraint { get; }

    /// <summary>
    /// Gets the maximum Y position constraint.
    /// </summary>
    IConstraint? MaxYConstraint { get; }

    /// <summary>
    /// Gets the width constraint.
    /// </summary>
    IConstraint? WidthConstraint { get; }

    /// <summary>
    /// Gets the minimum width constraint.
    /// </summary>
    IConstraint? MinWidthConstraint { get; }

    /// <summary>
    /// Gets the maximum width constraint.
    /// </summary>
    IConstraint? MaxWidthConstraint { get; }

    /// <summary>
    /// Gets the height constraint.
    /// </summary>
    IConstraint? HeightConstraint { get; }

    /// <summary>
    /// Gets the minimum height constraint.
    /// </summary>
    IConstraint? MinHeightConstraint { get; }

    /// <summary>
    /// Gets the maximum height constraint.
    /// </summary>
    IConstraint? MaxHeightConstraint { get; }
    #endregion

    #region Setters
    /// <summary>
    /// Sets the X position constraint.
    /// </summary>
    IUiConstraints SetX(IConstraint constraint);

    /// <summary>
    /// Sets the minimum X position constraint.
    /// </summary>
    IUiConstraints SetMinX(IConstraint constraint);

    /// <summary>
    /// Sets the maximum X position constraint.
    /// </summary>
    IUiConstraints SetMaxX(IConstraint constraint);

    /// <summary>
    /// Sets the Y position constraint.
    /// </summary>
    IUiConstraints SetY(IConstraint constraint);

    /// <summary>
    /// Sets the minimum Y position constraint.
    /// </summary>
    IUiConstraints SetMinY(IConstraint constraint);

    /// <summary>
    /// Sets the maximum Y position constraint.
    /// </summary>
    IUiConstraints SetMaxY(IConstraint constraint);

    /// <summary>
    /// Sets the width constraint.
    /// </summary>
    IUiConstraints SetWidth(IConstraint constraint);

    /// <summary>
    /// Sets the minimum width constraint.
    /// </summary>
    IUiConstraints SetMinWidth(IConstraint constraint);

    /// <summary>
    /// Sets the maximum width constraint.
    /// </summary>
    IUiConstraints SetMaxWidth(IConstraint constraint);

    /// <summary>
    /// Sets the height constraint.
    /// </summary>
    IUiConstraints SetHeight(IConstraint constraint);

    /// <summary>
    /// Sets the minimum height constraint.
    /// </summary>
    IUiConstraints SetMinHeight(IConstraint constraint);

    /// <summary>
    /// Sets the maximum height constraint.
    /// </summary>
    IUiConstraints SetMaxHeight(IConstraint constraint);
    #endregion

    #region Methods
    /// <summary>
    /// Calculates the final X position based on constraints.
    /// </summary>
    float CalculateX(float parentX, float parentWidth, float selfWidth);

    /// <summary>
    /// Calculates the final Y position based on constraints.
    /// </summary>
    float CalculateY(float parentY, float parentHeight, float selfHeight);

    /// <summary>
    /// Calculates the final width of the element given constraints and parent value.
    /// </summary>
    float CalculateWidth(float parentWidth);

    /// <summary>
    /// Calculates the final height of the element given constraints and parent value.
    /// </summary>
    float CalculateHeight(float parentHeight);
    #endregion
}
