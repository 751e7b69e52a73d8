/*
 * Drives a custom load test by turning an x value into a y set point from a table of trigger and
 * target pairs, then sending it to the load manager. The x value is the time elapsed since the
 * simulation started when no x channel could be subscribed; otherwise it is the latest sample from
 * that channel. The constructor hooks the start event and the channel-change event, and those
 * handlers write the start time and the latest x. The load methods read those fields after memory
 * barriers and pass x to Calc. Dispose unsubscribes from the channel.
 */
using System;
using System.Threading;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Utils;

namespace DORLATIX.LoadControl
{
    public class CustomLoadSimulation : LoadSimulation
    {
        #region Member Variables, Properties, & Constructors
        private readonly CustomLoadTest _test;
        private readonly Channel _xChannel;
        private readonly AtomicBool _disposeState = new AtomicBool( false );

        /// <summary>
        /// Holding the DateTime as a boxed object lets null mean the simulation has not started,
        /// and makes each write or read a single reference.
        /// </summary>
        private Object TestStartTime;
        /// <summary>
        /// Stays NaN until the first sample arrives, and Calc maps NaN to the first target.
        /// </summary>
        private float latestX = Single.NaN;
        /// <summary>
        /// Lets an x that lands on a trigger within this margin take that row's target directly.
        /// </summary>
        private readonly double TOLERANCE = 1E-10;

        public CustomLoadSimulation( CustomLoadTest test ) : base( LoadTestMode.Custom )
        {
            this._test = test;
            SimulationStarting += CustomLoadSimulation_SimulationStarting;
            // Null when the test has no x channel or it is unavailable, which switches both load
            // methods to time control.
            _xChannel = registerChannelListener( _test.XChannel );
        }

        private void CustomLoadSimulation_SimulationStarting()
        {
            TestStartTime = DateTime.UtcNow;
            // Pairs with the barriers placed before the reads in the load methods.
            Thread.MemoryBarrier();
        }
        #endregion

        /// <summary>
        /// Returns null if the id is null, not available, or not found, and subscribes only to a
        /// non-null channel.
        /// </summary>
        private Channel registerChannelListener( ChannelID id )
        {
            Channel retval = null;

            if ( id != null && ChannelManager.IsAvailable( id ) )
            {
                retval = ChannelManager.GetAvailableChannel( id );
                if ( retval != null )
                {
                    retval.OnChannelChanged += retval_OnChannelChanged;
                }
            }
            return retval;
        }

        private void retval_OnChannelChanged( ChannelID chanID, Sample sample )
        {
            // Each change overwrites the value, so only the newest sample is kept.
            latestX = ( float )sample.Value;
            Thread.MemoryBarrier();
        }

        /// <summary>
        /// Rows must be in ascending trigger order for the search to work. With triggers 0 and 5, x
        /// = -1 gives the first target, x = 5 or 7 gives the last, and x = 2.5 is interpolated
        /// between them. An empty table, or a search that matches no row, returns NaN.
        /// </summary>
        private float Calc( float x )
        {
            float retval = Single.NaN;

            int count = _test.Count();
            if ( count > 0 )
            {
                // A NaN x, meaning no sample yet, is handled like a value below the table.
                if ( x.IsNan() || x < _test[0].TriggerValue )
                {
                    retval = ( float )_test[0].TargetValue;
                }
                else if ( x >= _test[count - 1].TriggerValue )
                {
                    retval = ( float )_test[count - 1].TargetValue;
                }
                else if ( x >= _test[0].TriggerValue )
                {
                    for ( int i = 0; i < ( count - 1 ); i++ )
                    {
                        // This catches an x equal to a trigger, which the strict comparisons below
                        // would skip.
                        if ( Math.Abs( x - _test[i].TriggerValue ) < TOLERANCE )
                        {
                            retval = ( float )_test[i].TargetValue;
                            break;
                        }
                        if ( x > _test[i].TriggerValue && x < _test[i + 1].TriggerValue )
                        {
                            retval = ( float )Functions.Interpolate(
                                            _test[i].TriggerValue,
                                            _test[i].TargetValue,
                                            x,
                                            _test[i + 1].TriggerValue,
                                            _test[i + 1].TargetValue );
                            break;
                        }
                    }
                }
            }

            return retval;
        }

        #region Public API
        /// <summary>
        /// For a Time xChannel, the simulation is initialized based on the start of the Test Time.
        /// For a Non-Time xChannel, the simulation is initialized based on the initial value of the xChannel.
        /// </summary>
        public override void InitializeSimulationLoad()
        {
            float yVal;

            // Time control starts at x = 0, because no time has elapsed yet.
            if ( _xChannel == null )
            {                                            // Time control
                Thread.MemoryBarrier();
                yVal = Calc( 0.0f );
            }
            else
            {                                           // Non-Time control
                Thread.MemoryBarrier();
                yVal = Calc( latestX );
            }

            // LoadManager is called only if IsValidSetPoint accepts the value, so a NaN from Calc
            // sends nothing.
            if ( IsValidSetPoint( yVal, _test.YChannel ) )
            {
                LoadManager.SetLoadControl( _test.YChannel, yVal, yVal );
            }
        }

        /// <summary>
        /// Time xChannel - new yChannel value is calculated based on the elapsed Test Time, and the
        ///                 load is applied.
        /// Non-Time xChannel - new yChannel value calculated based on the current value of xChannel, and the
        ///                     load is applied.
        /// </summary>
        public override void ApplyCurrentLoad()
        {
            float yVal = Single.NaN;

            if ( _xChannel == null )
            {                                            // Time control
                // calculate how much time has elapsed and use that as
                // the x value to calculate the y value.
                Thread.MemoryBarrier();
                // Null until SimulationStarting fires, so before the start yVal stays NaN and no
                // load is sent.
                if ( TestStartTime != null )
                {
                    // get offset in user time
                    UnitID timeUnitID = new UnitID(( byte )Unit.Group.Time, ( byte )Unit.TimeUnit.Milliseconds);
                    double timeInMilliseconds = ( DateTime.UtcNow - ( DateTime ) TestStartTime ).TotalMilliseconds;
                    // Convert to user selected units
                    double converted = UnitsManager.ConvertToSelected( timeUnitID, timeInMilliseconds );
                    // The triggers are compared with time in the user's selected unit, not in
                    // milliseconds.
                    yVal = Calc( ( float ) converted );
                }
            }
            else
            {                                           // Non-Time control
                Thread.MemoryBarrier();
                yVal = Calc( latestX );
            }

            if ( IsValidSetPoint( yVal, _test.YChannel ) )
            {
                LoadManager.SetLoadControl( _test.YChannel, yVal, yVal );
            }
        }
        #endregion

        #region IDisposable Support
        public override void Dispose()
        {
            // The unsubscribe runs only on the call that flips _disposeState to true, so repeated
            // calls do nothing.
            if ( _disposeState.TryToggleTrue() )
            {
                if ( _xChannel != null )
                {
                    _xChannel.OnChannelChanged -= retval_OnChannelChanged;
                }
            }
        }

        #endregion

        #region Overrides
        public override string ToString()
        {
            string XCh = "Time";
            // This checks the configured channel, not _xChannel, so an unavailable channel still
            // shows its id instead of "Time".
            if ( _test.XChannel != null )
            {
                XCh = _test.XChannel.ToString();
            }

            string YChString = _test.YChannel.ToString();

            return "Custom Test: XChannel = " + XCh + "; YChannel = " + YChString;
        }
        #endregion
    }
}
