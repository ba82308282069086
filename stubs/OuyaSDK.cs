//
// Stand-in for the console's SDK and store (OuyaSDK): the listeners the game registers, products,
// receipts and purchases. There is no store here: a purchase request always reports a failure to
// the purchase listeners, and nothing reports a purchase as made. The start program raises the
// console's system menu (pause and resume) to the pause and resume listeners.
//

using System.Collections.Generic;

public static class OuyaSDK
{
	#region Listener interfaces

	public interface IMenuAppearingListener { void OuyaMenuAppearing(); }
	public interface IPauseListener { void OuyaOnPause(); }
	public interface IResumeListener { void OuyaOnResume(); }

	public interface IGetProductsListener
	{
		void OuyaGetProductsOnSuccess( List<Product> products );
		void OuyaGetProductsOnFailure( int errorCode, string errorMessage );
		void OuyaGetProductsOnCancel();
	}

	public interface IPurchaseListener
	{
		void OuyaPurchaseOnSuccess( Product product );
		void OuyaPurchaseOnFailure( int errorCode, string errorMessage );
		void OuyaPurchaseOnCancel();
	}

	public interface IGetReceiptsListener
	{
		void OuyaGetReceiptsOnSuccess( List<Receipt> receipts );
		void OuyaGetReceiptsOnFailure( int errorCode, string errorMessage );
		void OuyaGetReceiptsOnCancel();
	}

	#endregion

	#region Store items

	public class Product
	{
		private string m_Identifier;

		public Product( string identifier ) { m_Identifier = identifier; }
		public string getIdentifier() { return m_Identifier; }
	}

	public class Receipt { }

	public class Purchasable
	{
		public string productId;

		public static explicit operator Purchasable( string productId )
		{
			Purchasable purchasable = new Purchasable();
			purchasable.productId = productId;
			return purchasable;
		}
	}

	#endregion

	#region Registration

	// Only the listeners that something here calls are kept: nothing opens the menu or answers
	// products and receipts.
	private static readonly List<IPauseListener> s_PauseListeners = new List<IPauseListener>();
	private static readonly List<IResumeListener> s_ResumeListeners = new List<IResumeListener>();
	private static readonly List<IPurchaseListener> s_PurchaseListeners = new List<IPurchaseListener>();

	public static void registerMenuAppearingListener( IMenuAppearingListener listener ) { }
	public static void unregisterMenuAppearingListener( IMenuAppearingListener listener ) { }
	public static void registerPauseListener( IPauseListener listener ) { s_PauseListeners.Add( listener ); }
	public static void unregisterPauseListener( IPauseListener listener ) { s_PauseListeners.Remove( listener ); }
	public static void registerResumeListener( IResumeListener listener ) { s_ResumeListeners.Add( listener ); }
	public static void unregisterResumeListener( IResumeListener listener ) { s_ResumeListeners.Remove( listener ); }
	public static void registerGetProductsListener( IGetProductsListener listener ) { }
	public static void unregisterGetProductsListener( IGetProductsListener listener ) { }
	public static void registerPurchaseListener( IPurchaseListener listener ) { s_PurchaseListeners.Add( listener ); }
	public static void unregisterPurchaseListener( IPurchaseListener listener ) { s_PurchaseListeners.Remove( listener ); }
	public static void registerGetReceiptsListener( IGetReceiptsListener listener ) { }
	public static void unregisterGetReceiptsListener( IGetReceiptsListener listener ) { }

	#endregion

	#region Store and system menu

	// The store stand-in answers unpaid: every request fails.
	public static void requestPurchase( Purchasable purchasable )
	{
		foreach( IPurchaseListener listener in s_PurchaseListeners.ToArray() )
		{
			listener.OuyaPurchaseOnFailure( 1, "No store here: " + purchasable.productId + " is not purchased." );
		}
	}

	// The console's system menu, raised by the start program.
	public static void RaisePause()
	{
		foreach( IPauseListener listener in s_PauseListeners.ToArray() )
		{
			listener.OuyaOnPause();
		}
	}

	public static void RaiseResume()
	{
		foreach( IResumeListener listener in s_ResumeListeners.ToArray() )
		{
			listener.OuyaOnResume();
		}
	}

	#endregion
}
