/// <summary>
/// Three ordered stages of evaluation: before it starts, while running, and after it finishes.
/// </summary>
public enum EvaluationState
{
	PreEvaluation,
	Evaluating,
	Evaluated
}
