namespace VelleMex.Entity.AI
{
    public abstract class EntityAIBase
    {
        protected EntityLiving entity;
        /// <summary>
        /// Tasks whose bits overlap never run together; 0 runs beside all
        /// </summary>
        private int mutexBits;

        public void SetMutexBits(int bits) => mutexBits = bits;

        public int GetMutexBits() => mutexBits;

        public abstract bool ShouldExecute();

        public virtual bool ContinueExecuting() => ShouldExecute();

        public virtual void StartExecuting() { }

        public virtual void ResetTask() { }

        public virtual void UpdateTask() { }
    }
}
