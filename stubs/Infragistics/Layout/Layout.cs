// Stand-in for the Infragistics library (Infragistics.Win.Layout).
namespace Infragistics.Win.Layout
{
	public enum FlowLayoutAlignment { Near, Center, Far }
}
