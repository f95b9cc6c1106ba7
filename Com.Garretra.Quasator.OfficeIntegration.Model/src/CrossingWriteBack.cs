using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
  /** 
   * <remarks>
   * 
   * Since both allocations and writeback need to do similar
   * tasks, rather than go into the messy logic of Constants.TransactionType
   * I've decided to go "object oriented" with the class below.
   * </remarks>
   */
  public class CrossingWriteBack
  {
    private string _cubeCode = null;
    private Crossing _keyedInCrossing = null;
    private object _keyedInValue = null;
    private object _newValue = null;
    private object _oldValue = null;
    private Crossing _writeCrossing = null;
    private TupleHM[] _writeTuples = null;
    private bool _dependsOnSuppWriteback = false;
    bool _suppReplacementCalculatedMember = false;
    protected Constants.WritebackType _writeBackType = Constants.WritebackType.LeafWrite;
    private WriteBackProviderWriteConsumerInterface _wbpwci = null;
    private WriteBackConsumerInterface _wbci = null;
    private string _tableId = null;
   
    /// <summary>
    /// a crossing of codeID's passed in from the client to writeback
    /// </summary>
    public string cubeCode
    {
      get
      {
        return _cubeCode;
      }
    }

    /// <summary>
    /// a crossing of the Id's of the rows and columns of the information passed in to writeback
    /// </summary>
    public Crossing keyedInCrossing
    {
      get
      {
        return _keyedInCrossing;
      }
    }

    /// <summary>
    /// a number representation of the value you keyed in
    /// </summary>
    public object keyedInValue
    {
      get
      {
        return _keyedInValue;
      }
    }

    /// <summary>
    /// A way to replace whatever thing you are writing back. So you can keyin
    /// say 500, and have just 200 written back to the cell. This can be set in the derived class.
    /// </summary>
    public object newValue
    {
      get
      {
        return _newValue;
      }
      set {
        _newValue = value;
      }
    }

    /// <summary>
    /// The value you had before the writeback
    /// </summary>
    public object oldValue
    {
      get
      {
        return _oldValue;
      }
      set
      {
        _oldValue = value; 
      }
    }

    /// <summary>
    /// a crossing of the actual member Id's that we've determined we should be writing back to.
    /// Just default the _writeCrossing to the _keyedInCrossing in preprocess; afterwards we derive   
    /// This in verifyInputData and verifyAndUpdateNumber (a subclass of this)
    /// </summary>
    public Crossing writeCrossing
    {
      get
      {
        return _writeCrossing;
      }
    }

    /// <summary>
    /// The tuples that make up the write crossing (just a little easier for some function calls elsewhere)
    /// </summary>
    public TupleHM[] writeTuples
    {
      get
      {
        return _writeTuples;
      }
    }

    /// <summary>
    /// Does this CrossingWriteBack depend on the support writeback (to determine the crossing or the value)
    /// if so, Allocations will write this one first (so that when this one is executed, the write crossing is there)    
    /// </summary>
    public bool dependsOnSuppWriteback
    {
      get
      {
        return _dependsOnSuppWriteback;
      }
      set
      {
        _dependsOnSuppWriteback = value;
      }
    }

    /// <summary>
    /// Set and get this by just passing 'this' around esp. between allocation and 
    /// derived classes to determine if the value we're providing is from a CalculatedMember
    /// </summary>
    public bool suppReplacementCalculatedMember
    {
      get
      {
        return _suppReplacementCalculatedMember;
      }
      set
      {
        _suppReplacementCalculatedMember = value;
      }
    }

    /// <summary>
    /// The instance of the Provider for WriteBack. This is passed along with the 
    /// constructor on the processing code for LN (or OHEE).
    /// </summary>
    public WriteBackProviderWriteConsumerInterface wbpwci 
    {
      get
      {
        return _wbpwci;        
      }
    }

    /// <summary>
    /// <remarks>
    /// derived classes constructors call the base like so:
    /// base(wbpwci, cubeCode, keyedInCrossing, null)
    /// 
    /// I really only made wbpwci protected (which is why it's passed into the constructor) because 
    /// Allocations has a construtor that passes in wbpwci to construct this one, and then returns _this_.wbpwci
    /// 
    /// So, placing it here, also, allows derived objects access to the plugin without regulating this to a call from applyRulesAndUpdateCell()            
    /// </remarks>
    /// <param name="cubeCode">gets passed in and referenced</param>
    /// <param name="keyedInCrossing">gets passed in and referenced</param>
    /// <param name="writeCrossing">gets passed in and referenced</param>
    /// <param name="keyedInValue">gets passed in and referenced</param>
    /// <param name="oldValue">gets passed in and referenced</param>
    public CrossingWriteBack(WriteBackProviderWriteConsumerInterface wbpwci, 
                             string cubeCode,
                             Crossing keyedInCrossing,
                             Crossing writeCrossing,                             
                             object keyedInValue,
                             object oldValue)
    {
      _wbpwci = wbpwci;
      _cubeCode = cubeCode;
      _keyedInCrossing = keyedInCrossing;
      _keyedInValue = keyedInValue;
      _writeCrossing = writeCrossing;
      _newValue = null;
      _oldValue = oldValue;
      _writeBackType = Constants.WritebackType.LeafWrite;
      _dependsOnSuppWriteback = false;
      _suppReplacementCalculatedMember = false;      
    }

    public CrossingWriteBack(WriteBackProviderWriteConsumerInterface wbpwci,
                             WriteBackConsumerInterface wbci,
                             string cubeCode,
                             string tableId,
                             Crossing keyedInCrossing,
                             Crossing writeCrossing,
                             Constants.WritebackType wbt,  
                             bool writableParents, 
                             object keyedInValue,
                             object oldValue) :
      this(wbpwci, cubeCode, keyedInCrossing, writeCrossing, keyedInValue, oldValue)
    {      
      _wbci = wbci;
      _writeBackType = wbt;
      _tableId = tableId;
    }


    /// <summary>
    /// called for auto-allocation preprocesses (shoot, i'll call this for loopback too) pass values to this one.
    /// </summary>
    public CrossingWriteBack(WriteBackProviderWriteConsumerInterface wbpwci, 
                             string cubeCode,                             
                             string tableId,                             
                             Crossing keyedInCrossing,                             
                             object keyedInValue) :
                           this(wbpwci, cubeCode, keyedInCrossing, null, keyedInValue, null)
    {      
      _tableId = tableId;
    }

    /// <summary>
    /// Was an empty call in the OHEE version. There to be used by derived classes
    /// </summary>
    public virtual void preprocessInputData()
    {
      // do nothing
    }

    /// <summary>
    /// CrossingWriteBack objects were dispatched to either the calling class, or WriteBackReplaceCellValueTransactions
    /// NOW, all CrossingWriteBack objects pass along WriteBackDataRecord objects to the calling class' object implementing
    /// the WriteBackConsumerInterface. To do this, it calls the assoc'd function (or does nothing). 
    /// 
    /// Loopback no longer even uses the WriteBackDataRecords. I'm calling this on auto-allocations as well.
    /// </summary>
    /// <param name="wbci">the object the data is being sent back to</param>
    /// <param name="wbd">the data being sent</param>
    public virtual void postprocessInputData(WriteBackConsumerInterface wbci, WriteBackData wbd)
    {
      wbci.notifyConsumerOfWriteBackDataRecord(wbd);
    }

    /// <summary>
    /// can be overridden in derived classes to do general tests on incoming data
    /// to make it all easier to understand (because once we're here, we don't have to klnow anything
    /// about the type of writeback that is going on - all that stuff is taken care of in wbr and hcw.
    /// </summary>
    public virtual CommonUtils.WriteBackReturn verifyInputData()
    {
      return CommonUtils.WriteBackReturn.Succeeded;
    }

    /// <summary>
    /// To be called after verifyInputData() in dataVerifyAndGatherWriteCrossing, 
    /// and in trying to get all lowest-level members for allocations.
    /// 
    /// returns a different writeback return because it's described a bit differently
    /// in the Localization//Translate.resources file. Can be derived from
    /// </summary>
    public virtual CommonUtils.WriteBackReturn getWriteCrossing(out TupleHM[] wt, out Crossing wx)
    {
      // The out values are set to null first, so the early failure returns always hand back nulls.
      wt = null;
      wx = null;
      
      // Make sure cube is writeable
      Cube cube = wbpwci.getCube(cubeCode);
      if (cube == null)
      {
        return CommonUtils.WriteBackReturn.FailedReadOnly;
      }
      // Make sure the crossing is valid
      if (keyedInCrossing == null)
      {
        return CommonUtils.WriteBackReturn.FailedBadParams;
      }
      // now get the tuples - this can't cause a failure because it eithre does or doesn't
      TupleHM[] tuples = keyedInCrossing.getTuples(cube);
      // not using the failedMemberCodes out param in the method above. 
      // I don't remember why that's here, but I think it may have to do with the FF path
      // and needing to complete the calls before throwing this back
      wt = Query.getCrossing(cube, tuples, Constants.CrossingQueryMode.WriteComplete, false);
      wx = new Crossing(wt, cube);

      return CommonUtils.WriteBackReturn.Succeeded;
    }

    /// <summary>
    /// Two things that happen in the keyedInVal and oldVal checks are
    /// 1) If the keyedIn val is the same as the original, 
    ///    then return FailedNoValueChange. If not, return Succeeded.
    /// 2) A value-side effect on the keyedInValue if a the LoopbackDataTransaction
    ///    had a processing code for easier calculated member writeback
    /// </summary>
    public virtual CommonUtils.WriteBackReturn verifyAndUpdateNumber()
    {
      // verify *newValue
      if (!(keyedInValue is double))
      {
        return CommonUtils.WriteBackReturn.FailedNewValueInvalid;
      }
      // verify cube is writeable
      Cube cube = wbpwci.getCube(cubeCode);
      if (cube == null)
      {
        return CommonUtils.WriteBackReturn.FailedReadOnly;
      }
      if (!cube.isWriteable)
      {
        return CommonUtils.WriteBackReturn.FailedReadOnly;
      }
      // verify *oldValue
      if (oldValue == null) // yes, it could be zero - that's still not null
      {
        return CommonUtils.WriteBackReturn.FailedBadParams;
      }
      else if (!(oldValue is double))
      {
        return CommonUtils.WriteBackReturn.FailedBadParams;
      }
      // check if the old value is the same as the new value
      // This may need to be moved to the LoopbackWriteBackTransaction 
      // verifyInputData if LN doesn't like it
      if ((double)oldValue == (double)keyedInValue)
      {
        return CommonUtils.WriteBackReturn.FailedNoValueChange;
      }
      else
      {
        if (Double.IsNaN((double)keyedInValue))
        {
          return CommonUtils.WriteBackReturn.FailedNewValueNANInvalid;
        }                
      }      
      // the plugin when present should just return a double instead of the keyedInValue 
      if (_wbci != null)
      {
        // _writeTuples comes from dataVerifyAndGatherWriteCrossing, so that should run first or
        // the consumer receives null tuples.
        _newValue = _wbci.getValueForWriteback(_writeTuples, (double)keyedInValue);
      }
      else
      {
        // The base messed with the keyedInValue due to the Loopback calculated member
        // issu in OHEE. Doesn't mean it can't happen here.
        _newValue = (double)keyedInValue;
      }      
      return CommonUtils.WriteBackReturn.Succeeded;
    }

    /// <summary>
    /// have to do this here instead of in the calling class because of allocations
    /// Derived from do all their verification and determination of cube type here
    /// otherwise things get ridiculous in the calling classes.
    /// </summary>
    public CommonUtils.WriteBackReturn dataVerifyAndGatherWriteCrossing()
    {
      CommonUtils.WriteBackReturn errState = CommonUtils.WriteBackReturn.Succeeded;

      errState = verifyInputData();

      if (errState != CommonUtils.WriteBackReturn.Succeeded)
      {
        return errState;
      }      

      if (writeCrossing == null)
      {
        // Allow time preview to set the writeCrossing still.
        // Allow income statement adjustments to set the write crossing later.
        Crossing wx = null;
        TupleHM[] thms = null;

        // The crossing and tuples are stored even when getWriteCrossing fails, and its status is
        // what gets returned.
        errState = getWriteCrossing(out thms, out wx);
        _writeCrossing = wx;
      
        _writeTuples = thms;        
      }
      else if (writeTuples == null)
      {
        // grab write  Crossing here
        Cube cube = wbpwci.getCube(cubeCode);
        if (cube == null)
        {
          return CommonUtils.WriteBackReturn.FailedBadParams;
        }
        _writeTuples = writeCrossing.getTuples(cube);
      }
      else
      {
        // Both writeCrossing and writeTuples are valid. Don't bother calling 'getWriteCrossing';
        // we've already done that step. 
      }

      return errState;
    }

    public virtual double getDisplayValueForAllocation(double allocatePool)
    {
      // allocations calls this to show the user how many they've selected to write back 
      // AutoAllocationDataTransaction overrides this function
      return Double.NaN;
    }

    public bool transactionIsAutomaticAllocation()
    {
      return _writeBackType == Constants.WritebackType.AutoAllocationWrite;
    }

    public bool transactionIsTimeRollUp()
    {
      return _writeBackType == Constants.WritebackType.TimeRollUpWrite;
    }

    // This calls the 4 write back types that have writable parents. Auto allocating to a parent, 
    // Writing back to a parent, rolling up calculated measures in time, and rolling up calculated measures down a hierarchy
    public bool parentCellImpacted()
    {      
      return (_writeBackType == Constants.WritebackType.AutoAllocationWrite || 
              _writeBackType == Constants.WritebackType.NonTimeRollUpWrite || 
              _writeBackType == Constants.WritebackType.TimeRollUpWrite);
    }

    /// <summary>
    /// All Crossing writebacks should maintain the tableId which
    /// allows the client to get the information about the table being
    /// written back on the server side for processing on the client side.
    /// </summary>
    public string getTableId()
    {
      return _tableId;
    }
  }    
}
